/*
 * Shows VIP level info. show reads the player's level and experience and fills the bar, then
 * setdata draws the titles, badges and privilege text for nowviplv. nextviplv and previplv move
 * nowviplv within 0 to 15 to preview other levels without changing the player's data.
 */
using UnityEngine;
using UnityEngine.UI;

public class VipInfoView : MonoBehaviour {
    public Image nowlv;
    public Image nextlv;
    public Slider vipexp;
    public Text exptext;
    public Text introtext;

    public Text introtitle;
    public Text pricetitle;

    public Sprite[] vipimgs;
    private int nowviplv = 0;
    public void show()
    {
        nowviplv = Globals.It.MainPlayer.proMain.iviptype;
        float nowexp = Globals.It.MainPlayer.proMain.fVipExp;
        float maxexp = Globals.It.MainPlayer.proMain.fVipMaxExp;
        exptext.text = nowexp.ToString() + "/" + maxexp.ToString();
        // The bar's value is the fraction of experience toward the next level, for example 30 of
        // 120 gives 0.25.
        vipexp.value = nowexp / maxexp;
        setdata();
    }

    public void onClose()
    {
        Globals.It.DestoryVipInfoView();
    }

    void setdata()
    {
        introtitle.text = "VIP" + nowviplv.ToString() + "特权说明";
        pricetitle.text = "VIP" + nowviplv.ToString() + "特权奖励";
        // vipimgs needs at least 16 sprites, one for each of levels 0 to 15. At level 15 the next
        // badge repeats the current one.
        nowlv.sprite = vipimgs[nowviplv];
        nextlv.sprite = vipimgs[nowviplv];
        if (nowviplv < 15)
        {
            nextlv.sprite = vipimgs[nowviplv+1];
        }
        string str;
        // Levels 0 and 1 get a single line showing level + 1. Higher levels add two more lines
        // that show the level itself, so level 3 shows 4, 3 and 3.
        if (nowviplv <= 1)
        {
            str = "每日可集训 " + (nowviplv + 1).ToString() + "小时";
        }
        else
        {
            str = "每日可集训 " + (nowviplv + 1).ToString() + "小时\n挂机金币收益增加 " + (nowviplv).ToString() + "%\n委托任务每日免费刷新" + (nowviplv).ToString() + "次";
        }
        introtext.text = str;

    }

    public void nextviplv()
    {
        if (nowviplv < 15)
        {
            nowviplv++;
            setdata();
        }
    }

    public void previplv()
    {
        if (nowviplv > 0)
        {
            nowviplv--;
            setdata();
        }
    }
}
