/*
 * Builds an activity panel: show clears fgrid and adds one FActivity card per factivitylist entry,
 * giving each card the whole cactivitulist, while showInfo fills the title, content, background,
 * reward icons and buttons for one entry. showInfo also stores that entry's nav, which onGoclick
 * reads to choose where the go button leads.
 */
using UnityEngine;
using UnityEngine.UI;
public class ActivityView : MonoBehaviour
{
    public GridLayoutGroup fgrid;
    public HorizontalLayoutGroup itemsgrid;
    public GameObject fobj;
    public GameObject rwdicon;
    public Text titletext;
    public Text contenttext;
    public Sprite[] bgs;
    public Image bgpanel;
    public Button btngo;
    public Button btnlingqu;
    private int nav;
    public void show(Data_GetActivities_R.Data data)
    {
        btnlingqu.gameObject.SetActive(false);
        btngo.gameObject.SetActive(false);
        // Old children are destroyed first so repeated calls do not stack cards.
        foreach (Transform child in fgrid.transform) 
        {
            Destroy(child.gameObject);
        }
        for(int i=0;i<data.factivitylist.Length;i++)
        {
            GameObject card = Instantiate(fobj);
            FActivity newcard = card.GetComponent<FActivity>();
            
            newcard.SetData(data.factivitylist[i],data.cactivitulist);
            
            card.transform.SetParent(fgrid.transform);
            
            // SetParent keeps world scale by default, so local scale is reset to the prefab's 1.
            card.transform.localScale = new Vector2(1,1);
        }
    }
    public void onClose()
    {
        Globals.It.DestoryActivityView();
    }
    public void showInfo(Data_GetActivities_R.factivitylist finfo,Data_GetActivities_R.cactivitylist[] clist)
    {
        foreach (Transform child in itemsgrid.transform)
        {
            Destroy(child.gameObject);
        }
        nav=finfo.nav;
        titletext.text=finfo.title;
        contenttext.text=finfo.content;
        // Type 3 switches to bgs[0], shows btnlingqu and lists rewards; type 2 shows btngo; other
        // types keep bgs[1] with both buttons hidden.
        bgpanel.sprite=bgs[1];
        btnlingqu.gameObject.SetActive(false);
        btngo.gameObject.SetActive(false);
        if(finfo.type==3)
        {
            bgpanel.sprite=bgs[0];
            btnlingqu.gameObject.SetActive(true);
            for(int i=0;i<finfo.items.Length;i++)
            {
                GameObject rwd = Instantiate(rwdicon);
                RwdIcon newrwd = rwd.GetComponent<RwdIcon>();
                // Item id 1000 uses the count-only SetData overload with 1 as second argument.
                if(finfo.items[i].itemid==1000)
                {
                    newrwd.SetData(finfo.items[i].count,1);
                }
                else
                {
                    newrwd.SetData(finfo.items[i]);
                }
                rwd.transform.SetParent(itemsgrid.transform);
                rwd.transform.localScale = new Vector2(0.8f,0.8f);
            }
        }
        if(finfo.type==2)
        {
            btngo.gameObject.SetActive(true);
        }
    }
    public void onGoclick()
    {
        switch(nav)
        {
            case 1:// 商城
                // With more than one entry the shop opens at once; otherwise ShowWaiting runs and
                // a GetShopInfo request for category 1 is sent.
                if (Globals.It.MainPlayer.proMain.lGoldShopList.Count > 1) {
					Globals.It.ShowShopView(null, 1);
				} else {
					Globals.It.ShowWaiting();
					Data_GetShopInfo msgData = new Data_GetShopInfo();
					msgData.characterId = Globals.It.MainPlayer.proMain.iCharacterId;
					msgData.shopCategory = 1;
					Globals.It.SendMsg<Data_GetShopInfo>(msgData, Const_ICommand.GetShopInfo);
				}
                break;
            default:return;
        }
    }
}
