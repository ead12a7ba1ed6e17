/*
 * Shows the same hero row as HeroTrain, but swaps buttons at the level cap and flashes briefly on
 * level-up. SetData shows the level-up button below maxlv and the tupo button at or above it. The
 * tupo button asks the server for that hero's tupo info instead of levelling it.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroTrain2 : MonoBehaviour
{
    public Text heroname;                   //  自身球员属性    
    public Text herolv;
    public Text heropower;

    public Image heroposimg;
    public Image lvupimg;
    public Sprite[] posimgs;
    public Image heroimg;
    public int hid;

    public Text lvupcost;
    private int tid;
    public Button btnlvup;
    public Button btntupo;

    void Start()
    {
        // The level-up effect starts hidden.
        lvupimg.gameObject.SetActive(false);

    }



    public void SetData(HeroJson hero)
    {
        // For example, level 29 with maxlv 30 shows level-up, and level 30 shows tupo.
        if (hero.level < hero.maxlv)
        {
            btnlvup.gameObject.SetActive(true);
            btntupo.gameObject.SetActive(false);

        }
        else
        {
            btnlvup.gameObject.SetActive(false);
            btntupo.gameObject.SetActive(true);
        }
        hid = hero.id;
        tid = hero.templateid;
        heroname.text = hero.heroname;
        herolv.text = "LV" + hero.level;

        switch (hero.pos)
        {
            case 1:
                heroposimg.sprite = posimgs[0];

                break;
            case 2:
                heroposimg.sprite = posimgs[1];

                break;
            case 3:
                heroposimg.sprite = posimgs[2];

                break;
            case 4:
                heroposimg.sprite = posimgs[3];

                break;
        }


        heroimg.sprite = Globals.It.GetCardimg(hero.templateid);

        heropower.text = hero.heropower.ToString();

        lvupcost.text = Globals.It.MainPlayer.proMain.changeunit(hero.cost) + "金币";

    }

    public void closeeffect()
    {
        lvupimg.gameObject.SetActive(false);
    }

    public void HroLvUpClick()
    {
        // Same tutorial rule as in HeroTrain: before step 10 only template 1500302 may level up,
        // and the effect is skipped for the others.
        if (Globals.It.MainPlayer.proMain.GuideStep < 10 && tid != 1500302)
        {


            return;
        }

        // The effect stays for 0.5 s, and then Invoke calls closeeffect by name to hide it.
        lvupimg.gameObject.SetActive(true);
        Invoke("closeeffect", 0.5f);

        Globals.It.ShowWaiting();
        Globals.It.MainPlayer.proMain.nowHeroid = hid;
        Data_HeroLvUp data = new Data_HeroLvUp();
        data.characterId = Globals.It.MainPlayer.proMain.iCharacterId;
        data.heroid = hid;
        data.onlinegold = Globals.It.MainPlayer.proMain.onlinegold;
        data.itemid = 0;

        Globals.It.SendMsg<Data_HeroLvUp>(data, Const_ICommand.HeroLvUp);

    

    }

    /// <summary>
    /// Stores hid as nowHeroid, shows the waiting indicator at once and requests the tupo info.
    /// </summary>
    public void showTupoPanel()
    {
        Globals.It.ShowWaitingImmediate();
        Globals.It.MainPlayer.proMain.nowHeroid = hid;
        Data_GetTupoInfo data = new Data_GetTupoInfo();
        data.characterId = Globals.It.MainPlayer.proMain.iCharacterId;
        data.heroid = hid;

        Globals.It.SendMsg<Data_GetTupoInfo>(data, Const_ICommand.GetTupoInfo);



    }





}
