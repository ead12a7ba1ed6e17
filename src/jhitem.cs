/*
 * Shows the item icon and a have/need count such as 3/5, wrapped in a red rich-text color tag when
 * jhnum is below jhcost.
 */
using UnityEngine;
using UnityEngine.UI;
public class jhitem : MonoBehaviour {
    public Text numtext;
    public Image itemimg;
    public void SetData(Data_GetTupoInfo_R.Data data)
    {
        itemimg.sprite=Globals.It.GetItemIcon(data.itemtid);
        if(data.jhnum>=data.jhcost)
        {
            numtext.text=data.jhnum+"/"+data.jhcost;
        }
        else
        {
            numtext.text="<color=red>"+data.jhnum+"/"+data.jhcost+"</color>";
        }
    }
}
