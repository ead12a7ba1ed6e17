/*
 * Shows the hero card image and a have/need count such as 3/5, wrapped in a red rich-text color
 * tag when spnum is below spcost.
 */
using UnityEngine;
using UnityEngine.UI;
public class spitem : MonoBehaviour {
    public Text numtext;
    public Image heroimg;
    public void SetData(Data_GetTupoInfo_R.Data data)
    {
        heroimg.sprite=Globals.It.GetCardimg(data.herotid);
        if(data.spnum>=data.spcost)
        {
            numtext.text=data.spnum+"/"+data.spcost;
        }
        else
        {
            numtext.text="<color=red>"+data.spnum+"/"+data.spcost+"</color>";
        }
    }
}
