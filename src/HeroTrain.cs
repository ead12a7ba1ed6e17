/*
 * Fills one hero row in the training list and sends a level-up request for that hero. The template
 * id saved by SetData decides whether a click is allowed while the tutorial runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroTrain : MonoBehaviour {
    public Text heroname;                   //  自身球员属性    
    public Text herolv;
    public Text heropower;
    public Image heroposimg;
    public Sprite[] posimgs;
	public Image heroimg;
	public int hid;

    public Text lvupcost;
    private int tid;



    public void SetData(HeroJson hero)
    {
        hid = hero.id;
        tid = hero.templateid;
        heroname.text = hero.heroname;
        herolv.text = "LV" + hero.level;

        // pos 1 to 4 selects posimgs[0] to posimgs[3]; any other value keeps the previous sprite.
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

    public void HroLvUpClick()
    {


        // Before guide step 10 only the hero with template 1500302 can be levelled, and other
        // clicks do nothing.
        if (Globals.It.MainPlayer.proMain.GuideStep < 10 && tid != 1500302)
        {
            

            return;
        }



        Globals.It.ShowWaiting();
        // nowHeroid is set to this hero before the request is sent.
        Globals.It.MainPlayer.proMain.nowHeroid = hid;
        Data_HeroLvUp data = new Data_HeroLvUp();
        data.characterId = Globals.It.MainPlayer.proMain.iCharacterId;
        data.heroid = hid;
        data.onlinegold = Globals.It.MainPlayer.proMain.onlinegold;
        data.itemid = 0;

        Globals.It.SendMsg<Data_HeroLvUp>(data, Const_ICommand.HeroLvUp);

    }






}
