/*
 * Copies each rwdlist description into texts by index, then myrwd into texts[7].
 */
using UnityEngine;
using UnityEngine.UI;
public class ArenaRwd : MonoBehaviour {
    public Text[] texts;
    public void SetData(Data_GetJJCRwd_R.Data data)
    {
        for(int i=0;i<data.rwdlist.Length;i++)
        {
            texts[i].text=data.rwdlist[i].des;
        }
        texts[7].text=data.myrwd;
    }
}
