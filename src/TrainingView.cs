/*
 * Shows the hero training list and a breakthrough panel. show builds one row per hero, using the
 * HeroTrain prefab in guide step 7 and HeroTrain2 otherwise. In step 7 it also pins the grid and
 * turns off scrolling and masking. refresh updates only the row of the hero whose id is in
 * nowHeroid, found by tag. showTupo fills the breakthrough panel with cost items and enables the
 * button only when both resources cover their costs. HeroTupo sends the request for nowHeroid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class TrainingView : MonoBehaviour
{
    public GridLayoutGroup grid;
    public HorizontalLayoutGroup itemgrid;
    public GameObject heroinfo;
    public GameObject heroinfo2;
    public GameObject[] itemobjs;
    public GameObject tupopanel;
    public Button btnclose;
    public Button btntupo;
    public Button btnclosetupo;
    public Mask mask;
    public ScrollRect sr;
    public Image maskimg;

    public void show()
    {
        tupopanel.SetActive(false);
        List <HeroJson> herols = new List<HeroJson>();
        foreach (HeroJson json in Globals.It.MainPlayer.proMain.lHeroList)
        {
            herols.Add(json);
        }
        for (int i = 0; i < herols.Count; i++)
        {
            if (Globals.It.MainPlayer.proMain.GuideStep == 7)
            {
                GameObject HeroInfo = Instantiate(heroinfo);
                HeroTrain hero = HeroInfo.GetComponent<HeroTrain>();

                Canvas can = HeroInfo.GetComponent<Canvas>();
                // Rows for template 1500302 below level 5 get canvas order 16, above the other
                // rows.
                if (herols[i].templateid == 1500302 && herols[i].level < 5)
                {
                    can.sortingOrder = 16;
                }
                hero.SetData(herols[i]);
                HeroInfo.transform.SetParent(grid.transform);
                HeroInfo.transform.localScale = Vector2.one;
            }
            else
            {
                GameObject HeroInfo = Instantiate(heroinfo2);
                HeroTrain2 hero = HeroInfo.GetComponent<HeroTrain2>();
                hero.SetData(herols[i]);
                HeroInfo.transform.SetParent(grid.transform);
                HeroInfo.transform.localScale = Vector2.one;
            }
        }
        // Mask and scrolling are turned back on at every show and turned off again only in guide
        // step 7, where the grid is also pinned in place.
        mask.enabled = true;
        sr.enabled = true;
        if (Globals.It.MainPlayer.proMain.GuideStep == 7)
        {
            RectTransform gridrect = grid.GetComponent<RectTransform>();

            gridrect.transform.localPosition = new Vector3(-1140, -140, 0);
            mask.enabled = false;
            sr.enabled = false;
        }
        // Outside step 7, every object tagged Hero loses its GraphicRaycaster and Canvas.
        // DestroyImmediate makes this happen within the frame. The raycaster goes first because it
        // requires the Canvas.
        if (mask.enabled)
        {
            maskimg.enabled = true;
            GameObject[] list = GameObject.FindGameObjectsWithTag("Hero");
            foreach (GameObject go in list)
            {
                GraphicRaycaster raycaster = go.GetComponent<GraphicRaycaster>();
                DestroyImmediate(raycaster);
                Canvas can = go.GetComponent<Canvas>();
                DestroyImmediate(can);
            }
        }
    }

    public void onClose()
    {
        Globals.It.DestoryTrainingView();
        Globals.It.ReshowMainView();
        if (Globals.It.MainPlayer.proMain.GuideStep == 8)
        {
            Globals.It.setStepB();
        }
    }

    /// <summary>
    /// Scans the whole hero list for nowHeroid, so each matching entry updates its row once.
    /// </summary>
    public void refresh()
    {
        foreach (HeroJson json in Globals.It.MainPlayer.proMain.lHeroList)
        {
            if (json.id == Globals.It.MainPlayer.proMain.nowHeroid)
            {
                assignment(json);
            }
        }
    }

    /// <summary>
    /// In guide step 8 it looks for HeroTrain components, otherwise HeroTrain2. GetComponents
    /// returns an empty array when the type is absent, so that object is skipped.
    /// </summary>
    void assignment(HeroJson herojson)
    {
        GameObject[] list = GameObject.FindGameObjectsWithTag("Hero");
        foreach (GameObject go in list)
        {
            if (Globals.It.MainPlayer.proMain.GuideStep == 8)
            {
                HeroTrain[] hero = go.GetComponents<HeroTrain>();
                foreach(HeroTrain s in hero)
                {
                    if (s.hid == herojson.id)
                    {
                        s.SetData(herojson);
                    }
                    // Once that template hero reaches level 5, its row drops to order 3 and the
                    // guide with id 7-3 is shown. This repeats on every refresh that still
                    // matches.
                    if (s.hid == herojson.id && herojson.templateid == 1500302 && herojson.level >= 5)
                    {
                        Canvas can = go.GetComponent<Canvas>();
                        can.sortingOrder = 3;
                        Globals.It.showGuid("7-3");
                    }
                }
            }
            else
            {
                HeroTrain2[] hero = go.GetComponents<HeroTrain2>();
                foreach (HeroTrain2 s in hero)
                {
                    if (s.hid == herojson.id)
                    {
                        s.SetData(herojson);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets order 16 when isshow is 1 and 4 otherwise.
    /// </summary>
    public void showcloset(int isshow)
    {
        Canvas can = btnclose.GetComponent<Canvas>();

        can.sortingOrder = 4;
        if (isshow == 1)
        {
            can.sortingOrder = 16;
        }
    }


    public void closetupopanel()
    {
        tupopanel.SetActive(false);

    }

    public void showTupo(Data_GetTupoInfo_R.Data data)
    {
        tupopanel.SetActive(true);
        // Either shortfall disables the button. For example, jhnum 10 against jhcost 12 fails even
        // when fragments are enough.
        if (data.jhnum < data.jhcost || data.spnum < data.spcost)
        {
            btntupo.interactable = false;
            Text txt = btntupo.GetComponentInChildren<Text>();
            txt.text = "资源不足";
        }
        else
        {
            btntupo.interactable = true;
            Text txt = btntupo.GetComponentInChildren<Text>();
            txt.text = "突破";
        }

        // Cost items are rebuilt each time. The order is itemobjs[1], then itemobjs[2] only when
        // spcost is above 0, then itemobjs[0] for gold, all at 0.8 scale.
        foreach (Transform child in itemgrid.transform)
        {
            Destroy(child.gameObject);
        }
        GameObject jhobj = Instantiate(itemobjs[1]);
        jhitem jh = jhobj.GetComponent<jhitem>();
        jh.SetData(data);
        jhobj.transform.SetParent(itemgrid.transform);
        jhobj.transform.localScale = new Vector2(0.8f, 0.8f);

        if (data.spcost > 0)
        {
            GameObject spobj = Instantiate(itemobjs[2]);
            spitem sp = spobj.GetComponent<spitem>();
            sp.SetData(data);
            spobj.transform.SetParent(itemgrid.transform);
            spobj.transform.localScale = new Vector2(0.8f, 0.8f);
        }

        GameObject goldobj = Instantiate(itemobjs[0]);
        golditem gold = goldobj.GetComponent<golditem>();
        gold.SetData(data.goldcost);
        goldobj.transform.SetParent(itemgrid.transform);
        goldobj.transform.localScale = new Vector2(0.8f, 0.8f);

    }

    /// <summary>
    /// Sends nowHeroid together with onlinegold. The resource check only governs the button state
    /// in showTupo.
    /// </summary>
    public void HeroTupo()
    {
        Data_HeroTupo tupodata = new Data_HeroTupo();
        tupodata.characterId = Globals.It.MainPlayer.proMain.iCharacterId;
        tupodata.heroid = Globals.It.MainPlayer.proMain.nowHeroid;
        tupodata.onlinegold = Globals.It.MainPlayer.proMain.onlinegold;
        Globals.It.SendMsg<Data_HeroTupo>(tupodata, Const_ICommand.HeroTupo);
    }

}
