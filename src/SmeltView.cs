/*
 * Runs a smelting screen where the player picks hero fragments into slots and sends them to the
 * server. Each SmeltSP tile counts how many of its fragments are picked, up to the owned count,
 * and asks Globals to fill a slot. Each smeltkuang slot holds one hero id. When clicked, it asks
 * Globals to give one fragment back to its tile and to mark the slot freed. SmeltView owns the
 * tiles and slots, keeps spid and spnum in step with the slots, and sends spid from BeginSmelt.
 * Both show and reshow begin with initview, which resets slots, tiles and counters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class SmeltSP : MonoBehaviour
{
    public Text hnametext;
    public Text spnum;
    public Text picknum;
    public Image headimg;
    public Image pickimg;
    public Image maskimg;

    /// <summary>
    /// Hero id of this tile. setSmeltSP matches freed slots back to tiles by this value.
    /// </summary>
    public int tid;
    /// <summary>
    /// num counts this tile's fragments placed in slots. fnum is how many the player owns, and
    /// Click stops adding at num == fnum.
    /// </summary>
    private int num = 0;
    private int fnum = 0;

    public void SetData(Data_GetSmeltInfo_R.herosplist data)
    {
        num = 0;
        fnum = data.fnum;
        tid = data.tid;
        hnametext.text = data.hname + "碎片";
        headimg.sprite = Globals.It.GetCardimg(data.tid);
        spnum.text = data.fnum.ToString();
        maskimg.enabled = false;
        pickimg.enabled = false;
        picknum.text = string.Empty;
    }

    /// <summary>
    /// Same reset as the other overload, used for tiles rebuilt from a smelt reply.
    /// </summary>
    public void SetData(Data_SmeltSP_R.herosplist data)
    {
        num = 0;
        fnum = data.fnum;
        tid = data.tid;
        hnametext.text = data.hname + "碎片";

        headimg.sprite = Globals.It.GetCardimg(data.tid);
        spnum.text = data.fnum.ToString();
        maskimg.enabled = false;
        pickimg.enabled = false;
        picknum.text = string.Empty;
    }

    /// <summary>
    /// While slots are not full, the marks show even when num already equals fnum, but no slot is
    /// filled. Example with fnum 2: the first two clicks fill two slots, and a third changes only
    /// the display.
    /// </summary>
    public void Click()
    {
        if (!Globals.It.issmeltfull())
        {
            maskimg.enabled = true;
            pickimg.enabled = true;
            if (num < fnum)
            {
                num++;
                picknum.text = "* " + num;
                Globals.It.setSmeltkuang(tid);
            }
        }
    }

    /// <summary>
    /// Called once for each slot emptied for this hero. Above 1 it only counts down; at 1 it drops
    /// to 0 and hides the pick marks.
    /// </summary>
    public void resetData()
    {
        if (num > 1)
        {
            num--;
            picknum.text = "* " + num;
        }
        else
        {
            num -= 1;
            maskimg.enabled = false;
            pickimg.enabled = false;
            picknum.text = string.Empty;
        }
    }
}

/// <summary>
/// One smelting slot. A herotid of 0 means empty, and setSmeltkuang relies on this when it looks
/// for a free slot.
/// </summary>
public class smeltkuang : MonoBehaviour
{
    public int id;
    public GameObject head;
    public Image mask;
    public Image headimg;
    public int herotid;
    public Button btn;
    public void init()
    {
        herotid = 0;
        btn.interactable = false;
        head.SetActive(false);
        mask.gameObject.SetActive(false);
    }

    public void setData(int tid)
    {
        btn.interactable = true;
        herotid = tid;
        head.SetActive(true);
        mask.gameObject.SetActive(true);
        headimg.sprite = Globals.It.GetCardimg(tid);
    }

    /// <summary>
    /// setSmeltSP needs the hero id, so it is called first. herotid is then cleared, so the slot
    /// counts as free when setSmeltkuang(0) scans for the first empty slot.
    /// </summary>
    public void onClick()
    {
        Globals.It.setSmeltSP(herotid);
        head.SetActive(false);
        mask.gameObject.SetActive(false);
        herotid = 0;
        Globals.It.setSmeltkuang(herotid);
        btn.interactable = false;
    }
}
public class SmeltView : MonoBehaviour
{
    public GridLayoutGroup grid;
    public smeltkuang[] kuangs;
    public Text smeltvalue;
    public Text intro;
    public Text mysmeltnum;
    public GameObject smeltspobj;
    private List<SmeltSP> sps = new List<SmeltSP>();
    /// <summary>
    /// Per-fragment yield bounds. The displayed max and min are these values times spnum.
    /// </summary>
    private int max = 50;
    private int min = 20;
    private bool isfull = false;

    /// <summary>
    /// Hero id per slot with 0 for empty, index matching kuangs. initview creates it with 5
    /// entries, and the remove path replaces it with one entry per slot.
    /// </summary>
    private int[] spid;
    private int spnum = 0;
    public void show(Data_GetSmeltInfo_R.Data data)
    {
        initview();
        for (int i = 0; i < data.herosplist.Length; i++)
        {
            GameObject go = Instantiate(smeltspobj);
            SmeltSP smeltsp = go.GetComponent<SmeltSP>();
            smeltsp.SetData(data.herosplist[i]);
            go.transform.SetParent(grid.transform);
            go.transform.localScale = (Vector2.one);
            sps.Add(smeltsp);
        }
        intro.text = string.Empty;
        mysmeltnum.text = "当前拥有" + Globals.It.MainPlayer.proMain.ismeltnum + "球魂";
    }

    public void reshow(Data_SmeltSP_R.Data data)
    {
        initview();
        for (int i = 0; i < data.herosplist.Length; i++)
        {
            GameObject go = Instantiate(smeltspobj);
            SmeltSP smeltsp = go.GetComponent<SmeltSP>();
            smeltsp.SetData(data.herosplist[i]);
            go.transform.SetParent(grid.transform);
            go.transform.localScale = (Vector2.one);
            sps.Add(smeltsp);
        }
        intro.text = "本次熔炼获得" + data.gotnum + "球魂";
        mysmeltnum.text = "当前拥有" + data.smeltnum + "球魂";
    }

    /// <summary>
    /// Resets everything show builds, so show and reshow can run repeatedly on the same view.
    /// </summary>
    public void initview()
    {
        smeltvalue.text = string.Empty;
        sps.Clear();
        isfull = false;
        spnum = 0;
        spid = new int[5];
        foreach (smeltkuang kuang in kuangs)
        {
            kuang.init();
        }

        foreach (Transform child in grid.transform)
        {
            Destroy(child.gameObject);
        }
    }

    public void close()
    {
        Globals.It.DestorySemltView();
    }

    /// <summary>
    /// Adding fills the first slot with herotid 0; removing copies every slot's herotid into spid,
    /// as the freed slot was already reset to 0 by its own click.
    /// </summary>
    public void setSmeltkuang(int tid)
    {
        bool handled = false;
        for (int i = 0; i < kuangs.Length; i++)
        {
            if (kuangs[i].herotid == 0 && !handled)
            {
                if (tid > 0)
                {
                    kuangs[i].setData(tid);
                    spid[i] = tid;
                    spnum++;                 
                }
                else
                {
                    spid = System.Array.ConvertAll(kuangs, k => k.herotid);
                    spnum--;
                }
                handled = true;
            }
        }

        // isfull is recomputed on every add or remove. Five or more picks make iffull return true.
        isfull = false;
        if (spnum >= 5)
        {
            isfull = true;
        }

        // Example: spnum 3 and vip level 2 shows max 150 and min 60+6.
        smeltvalue.text = "最大值:"+ max * spnum + "\n最小值:"+ min * spnum + "+" + Globals.It.MainPlayer.proMain.iviptype*spnum +"(vip" + Globals.It.MainPlayer.proMain.iviptype+ ")";
    }

    public bool iffull()
    {
        return isfull;
    }

    /// <summary>
    /// Every tile with a matching tid steps down once.
    /// </summary>
    public void setSmeltSP(int tid)
    {
        foreach (SmeltSP sp in sps)
        {
            if (sp.tid == tid)
            {
                sp.resetData();
            }
        }
    }

    public void BeginSmelt()
    {
        // At least one slot must be filled before anything is sent.
        if (spnum <= 0)
        {
            Globals.It.ShowWarn("未放入球员碎片", null);
            return;
        }
        Globals.It.ShowWaitingImmediate();
        Data_SmeltSP senddata = new Data_SmeltSP();
        senddata.characterId = Globals.It.MainPlayer.proMain.iCharacterId;
        // The whole array goes out, with empty slots as 0.
        senddata.spid = spid;
        Globals.It.SendMsg<Data_SmeltSP>(senddata, Const_ICommand.SmeltSP);
    }
}
