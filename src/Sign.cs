/*
 * Shows one day's cell in a monthly sign-in grid and sends the sign-up request for that cell.
 * SetData first hides and clears every optional element and disables the button, then fills the
 * cell. Null info gives a plain cell with a day number. Otherwise the reward type chooses gold or
 * hero-fragment content and the background. SignUp sends the day id saved by the last SetData
 * call, so SetData with non-null info must run before it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sign : MonoBehaviour
{
    public Image head;
    public Image bg;
    public GameObject sp;
    public GameObject vipmark;
    public GameObject signeffect;
    public Text daynum;
    public Text count;
    public Text num;
    public Text viptext;
    public Sprite[] bgimgs;
    public Button signbtn;

    /// <summary>
    /// Id of the reward day last passed to SetData. It stays 0 for cells filled with null info, and
    /// SignUp sends it unchanged.
    /// </summary>
    int dayid = 0;

    public void SetData(Data_GetSignInfo_R.signinfo info,int day,int heroid)
    {
        vipmark.SetActive(false);
        daynum.text = string.Empty;
        count.text = string.Empty;
        num.text = string.Empty;
        sp.SetActive(false);
        signeffect.SetActive(false);
        signbtn.interactable = false;

        if (info == null)
        {
            bg.sprite = bgimgs[0];
            daynum.gameObject.SetActive(true);
            // Day is zero-based, so index 0 shows as 1.
            daynum.text = (day + 1).ToString();       
        }
        else
        {         
            dayid = info.id;
            // The caller passes -1 to mark the one cell that can be signed now. Only that cell
            // gets an enabled button and the effect.
            if (day == -1)
            {
                signbtn.interactable = true;
                signeffect.SetActive(true);
            }

            // Any type other than 0 or 1 leaves the reward text empty and keeps the background the
            // cell already had.
            switch (info.type)
            {
                case 0:
                    count.gameObject.SetActive(true);
                    count.text = Globals.It.MainPlayer.proMain.changeunit(info.count) + "金币";
                    bg.sprite = bgimgs[1];
                    break;
                case 1:
                    sp.SetActive(true);
                    num.gameObject.SetActive(true);
                    head.sprite = Globals.It.GetCardimg(heroid);
                    num.text = "碎片*" + info.count.ToString();
                    bg.sprite = bgimgs[2];
                    break;
            }

            // A negative vip leaves the badge hidden. For example, vip 3 shows as V3.
            if (info.vip >= 0)
            {
                vipmark.SetActive(true);
                viptext.text = "V" + info.vip;
            }
        }
    }

    public void SignUp()
    {
        Data_SignUp signUp = new Data_SignUp();
        signUp.characterId = Globals.It.MainPlayer.proMain.iCharacterId;
        signUp.dayid = dayid;
        Globals.It.SendMsg<Data_SignUp>(signUp, Const_ICommand.SignUp);
        Globals.It.ShowWaiting();
    }
}
