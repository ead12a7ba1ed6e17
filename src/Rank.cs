/*
 * Fills one ranking row; ranks 1 to 3 show the imgs sprite at rank-1 in metal (rank 2 uses
 * imgs[1]), higher ranks hide that image.
 */
using UnityEngine;
using UnityEngine.UI;
public class Rank : MonoBehaviour {
    public Text ranktext;
    public Text nametext;
    public Text jftext;
    public Text winnumtext;
    public Sprite[] imgs;
    public Image metal;
    public void SetData(int rank,string name,int jf,int winnum)
    {
        ranktext.text=rank.ToString();
        nametext.text=name;
        jftext.text=jf.ToString();
        winnumtext.text=winnum.ToString()+"连胜";
        
        if(rank<4)
        {
            metal.sprite=imgs[rank-1];
        }
        else
        {
            metal.enabled=false;
        }
    }
}
