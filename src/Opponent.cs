/*
 * One opponent slot: SetData shows name, level and rank and keeps power, cid, hname and htid from
 * info, with oid set to the index passed in; onClick marks the slot chosen and passes those values
 * to setOpPower.
 */
using UnityEngine;
using UnityEngine.UI;
public class Opponent : MonoBehaviour {
    public Button btnchoose;
    public Text ranktext;
    public Text nametext;
    public Text lvtext;
    public bool ischoose=false;
    public Image choosen;//选择的图标

    private int power;
    public int cid;
    public int oid;
    public int htid;
    public string hname;
    public void SetData(OpponentInfoJson info,int i)
    {
        oid=i;
        // A null info hides both the button and the chosen icon and leaves earlier stored values
        // unchanged.
        if(info!=null)
        {
            power=info.power;
            cid=info.cid;
            hname=info.heroname;
            htid=info.herotid;
            btnchoose.gameObject.SetActive(true);
            choosen.gameObject.SetActive(false);
            nametext.text=info.opname;
            lvtext.text="LV "+info.oplv;
            ranktext.text=info.rank.ToString();
        }
        else
        {
            btnchoose.gameObject.SetActive(false);
            choosen.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Returns the slot to its choosable look, undoing onClick's display change.
    /// </summary>
    public void showbtn()
    {
        btnchoose.gameObject.SetActive(true);
        choosen.gameObject.SetActive(false);
    }
    public void onClick()
    {
        btnchoose.gameObject.SetActive(false);
        choosen.gameObject.SetActive(true);
        
        Globals.It.setOpPower(power,cid,oid,hname,htid);
    }
}
