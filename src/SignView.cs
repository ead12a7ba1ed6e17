/*
 * Rebuilds the sign-in panel from a server reply: the hero header, then one Sign cell per grid
 * entry. Cells below data.day count as past days and get null info. Cells from data.day to the end
 * of signinfo each get their reward entry. Closing destroys the view and brings the main view
 * back.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignView : MonoBehaviour
{
    public GridLayoutGroup gird;
    public GameObject signobj;

    public Image heroimg;
    public Text heroname;

    public void show(Data_GetSignInfo_R.Data data)
    {
        heroname.text = "本月签到球员:" + data.heroname;
        heroimg.sprite = Globals.It.GetCardimg(data.heroid);

        // Old cells are cleared first so repeated show calls don't stack. Destroy takes effect at
        // the end of the frame.
        foreach (Transform child in gird.transform)
        {
            Destroy(child.gameObject);
        }

        // For example, day 3 builds three number-only cells showing 1, 2 and 3.
        for (int i = 0; i < data.day; i++)
        {
            GameObject cell = Instantiate(signobj);
            Sign sign = cell.GetComponent<Sign>();
            sign.SetData(null, i,data.heroid);
            cell.transform.SetParent(gird.transform);
            cell.transform.localScale = Vector2.one;
        }

        for (int i = data.day; i < data.signinfo.Length; i++)
        {
            GameObject cell = Instantiate(signobj);
            Sign sign = cell.GetComponent<Sign>();
            // The cell at index day gets -1, which Sign reads as signable now, only while today is
            // unsigned (issign 0).
            if (data.issign == 0 && i == data.day)
            {
                sign.SetData(data.signinfo[i], -1,data.heroid);
            }
            else
            {
                sign.SetData(data.signinfo[i], i,data.heroid);
            }
            cell.transform.SetParent(gird.transform);
            cell.transform.localScale = Vector2.one;
        }
    }

    public void onClose()
    {
        Globals.It.DestorySignView();
        Globals.It.ReshowMainView();
    }

}
