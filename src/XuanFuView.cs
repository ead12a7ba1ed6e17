/*
 * Drives the server selection screen. Start connects if needed and then requests the server list.
 * show takes the reply, picks the last-used server (or the first one), and points the game and
 * chat network managers at it. It then fills three grids: page titles of ten servers each,
 * recommended servers, and the last page of servers. serverlist, sid, snum and scount are shared
 * between these steps, so show must run before any grid builder.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using VDFramework;
using VDUnity;

public class XuanFuView : MonoBehaviour
{

    public Text servername;
    public GameObject choosepanel;
    public GameObject servertitle;
    public GameObject servertitles;
    public GridLayoutGroup tjrightgrid;
    public GridLayoutGroup leftgrid;
    public GridLayoutGroup rightgrid;

    private Data_GetServerlist_R.Data serverlist = new Data_GetServerlist_R.Data();

    private int sid;
    /// <summary>
    /// snum is the zero-based index of the highest page of ten; scount is that page's size, reused
    /// as scratch while titles are built.
    /// </summary>
    int snum;
    int scount;


    // Use this for initialization
    void Start()
    {
        // Sends the list request, either after the connection completes or at once when already
        // connected.
        Action connectback = (() => {
            Data_GetServerlist getlist = new Data_GetServerlist();
            Globals.It.SendMsg(getlist,Const_ICommand.GetServerlist);
        });
        Globals.It.ShowWaiting();
        if (!Globals.It.Connected)
        {
            Globals.It.Connect(connectback);
        }
        else
        {
            connectback();
        }
    }

    public void show(Data_GetServerlist_R.Data data)
    {
        choosepanel.SetActive(false);
        serverlist = data;
        // PlayerPrefs.GetInt returns 0 for a missing key, so a first launch takes the else branch.
        sid = PlayerPrefs.GetInt("KEY_LASTLOGIN");
        var sname = String.Empty;
        if (sid > 0)
        {
            // No break, so the last matching entry wins; if none matches, endpoints keep their old
            // values and the name shows empty.
            foreach (var s in serverlist.serverlist)
            {
                if (sid == s.sid)
                {
                    Globals.It.NetManager.sIP = s.sip;
                    Globals.It.NetManager.iPort = s.sport;

                    Globals.It.ChatNetManager.sIP = s.sip;
                    // Chat uses the same host as the game server but always port 11010.
                    Globals.It.ChatNetManager.iPort = 11010;


                    sname = s.sname;
                }
            }
        }
        else
        {
            // Throws on an empty list.
            var s = serverlist.serverlist[0];
            sid = s.sid;
            Globals.It.NetManager.sIP = s.sip;
            Globals.It.NetManager.iPort = s.sport;
            Globals.It.ChatNetManager.sIP = s.sip;
            Globals.It.ChatNetManager.iPort = 11010;
            sname = s.sname;
        }
        servername.text = sname;

        setServersInfo();
    }


    public void entergame()
    {
        //进入游戏
        PlayerPrefs.SetInt("KEY_LASTLOGIN", sid);
        Globals.It.DestoryXuanFuView();
        Globals.It.ShowDengluView();
        Globals.It.NetManager.Close();
    }

    public void showChooseServer()
    {
        choosepanel.SetActive(true);
    }

    public void closeChooseServer()
    {
        choosepanel.SetActive(false);
    }

    private void setServersInfo()
    {
        setservernumber();

        settjserver();
        // Example: with 23 servers, snum is 2, so this shows num 20 and count 3.
        setservers(snum * 10, serverlist.serverlist.Length - snum * 10);
    }

    void setservernumber()
    {
        foreach (Transform child in leftgrid.transform)
        {
            Destroy(child.gameObject);
        }
        int length = serverlist.serverlist.Length;
        // Example: 23 servers give snum 2 and scount 3; 20 servers give snum 1 and scount 10; 0
        // servers give snum -1, so no titles are built.
        if (length % 10 > 0)
        {
            snum = length / 10;
            scount = length % 10;
        }
        else
        {
            snum = length / 10 - 1;
            scount = 10;
        }

        // Pages are listed highest first, and only the highest page can be partial.
        for (int i = snum; i >= 0; i--)
        {
            if (i < snum) { scount = 10; }
            GameObject rangeTitle = Instantiate(servertitles);
            ServerTitles titlevars = rangeTitle.GetComponent<ServerTitles>();
            titlevars.SetData(i, scount);
            rangeTitle.transform.SetParent(leftgrid.transform);
            // SetParent keeps world transform by default, which changes local scale, so scale is
            // reset to 1.
            rangeTitle.transform.localScale = new Vector2(1, 1);
        }
    }

    void settjserver()
    {
        foreach (Transform child in tjrightgrid.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (var s in serverlist.serverlist)
        {
            // tuijian equal to 1 marks a recommended server.
            if (s.tuijian == 1)
            {
                GameObject servertitle = Instantiate(this.servertitle);
                ServerTitle titlevars = servertitle.GetComponent<ServerTitle>();
                titlevars.SetData(s);
                servertitle.transform.SetParent(tjrightgrid.transform);
                servertitle.transform.localScale = new Vector2(1, 1);



            }
        }
    }

    public void setservers(int num, int count)
    {

        foreach (Transform child in rightgrid.transform)
        {
            Destroy(child.gameObject); //删除之前的选中的ITEM
        }

        var pageServers = new List<Data_GetServerlist_R.serverlist>();

        for (int i = num; i < num + count; i++)
        {
            // Page positions count from the array's end. Example: num 20, count 3 over 23 entries
            // picks indices 2, 1, 0, and Reverse restores array order.
            int index = serverlist.serverlist.Length - (i + 1);
            pageServers.Add(serverlist.serverlist[index]);

        }
        pageServers.Reverse();
        for (int i = 0; i < pageServers.Count; i++)
        {


            GameObject servertitle = Instantiate(this.servertitle);
            ServerTitle titlevars = servertitle.GetComponent<ServerTitle>();
            titlevars.SetData(pageServers[i]);
            servertitle.transform.SetParent(rightgrid.transform);
            servertitle.transform.localScale = new Vector2(1, 1);

        }


    }

    /// <summary>
    /// Updates only the selection and endpoints; persisting happens in entergame.
    /// </summary>
    public void setChoosenServer(Data_GetServerlist_R.serverlist sinfo)
    {
        sid = sinfo.sid;
        Globals.It.NetManager.sIP = sinfo.sip;
        Globals.It.NetManager.iPort = sinfo.sport;
        Globals.It.ChatNetManager.sIP = sinfo.sip;
        Globals.It.ChatNetManager.iPort = 11010;
        servername.text = sinfo.sname;
    }
}
