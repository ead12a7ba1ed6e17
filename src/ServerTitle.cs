/*
 * One server entry: SetData picks a background and stores the entry, and onClick calls
 * closeChooseServer, then setChoosenServer with the stored entry.
 */
using UnityEngine;
using UnityEngine.UI;
public class ServerTitle : MonoBehaviour
{
    public Text textno;
    public Text textname;
    public Image bgimg;
    public Sprite[] bgimgs;
    private Data_GetServerlist_R.serverlist sinfo=new Data_GetServerlist_R.serverlist();
    public void SetData(Data_GetServerlist_R.serverlist sl)
    {
        // tuijian 1 overrides status; otherwise status 0, 1 and 2 map to bgimgs 3, 2 and 1, and
        // any other status keeps the current sprite.
        if(sl.tuijian==1)// 推荐
        {
            bgimg.sprite=bgimgs[0];
        }
        else
        {
            switch(sl.status)
            {
                case 0:
                    bgimg.sprite=bgimgs[3];
                    break;
                case 1:
                    bgimg.sprite=bgimgs[2];
                    break;
                case 2:
                    bgimg.sprite=bgimgs[1];
                    break;
            }
        }
        sinfo=sl;
        textname.text=sl.sname;
        textno.text=sl.sid.ToString();
        
    }
    public void onClick()
    {
        Globals.It.closeChooseServer();
        Globals.It.setChoosenServer(sinfo);
    }
}
