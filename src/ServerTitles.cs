/*
 * Labels server group i by number range; e.g. i=2, count=7 shows 21-27服, and a click passes 20 and
 * 7 to setServerList.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServerTitles : MonoBehaviour {
    public Text text;
    private int snum;
    private int scount;
    public void SetData(int i,int count)
    {
        text.text=(i*10+1)+"-"+(i*10+count)+"服";
        snum=i;
        scount=count;
    }
    public void onClick()
    {
        Globals.It.setServerList(snum*10,scount);
    }
}
