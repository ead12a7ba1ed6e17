/*
 * Drives one commission task row. SetData copies the task's id, remaining seconds, fragment count
 * and state, then chooses which of the start, end-now and claim buttons to show. isstart 0 means
 * not started, 1 means running, and any other value means finished. A one-second repeating
 * countdown lowers cdtime while running and switches to the claim button at zero. The handlers
 * send requests with the player's character id. In guide steps 9 and 10 they also drop the
 * highlighted button's canvas back to order 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class Task : MonoBehaviour
{
    public Text heroname;
    public Text taskname;
    public Text des;
    public Text time;
    public Text num;
    public Image herohead;
    public Image startimg;
    public Image fraghead;
    public int id;
    public int cdtime;
    public int isstart;
    public int fragment;
    public GameObject btnstart;
    public GameObject lingqubtn;
    public GameObject endbtn;
    // Use this for initialization
    void Start() {
        //委托时间
        InvokeRepeating("countdown", 0.0f, 1.0f);
    }

    public void SetData(TaskJson task)
    {
        id = task.id;
        cdtime = task.cd;
        fragment = task.fragment;
        isstart = task.isstart;

        heroname.text = task.heroname;
        taskname.text = task.taskname;
        des.text = task.description;
        time.text = stom(cdtime);
        num.text = "x" + task.fragment;
        fraghead.sprite = Globals.It.GetCardimg(task.heroid);
        herohead.sprite = Globals.It.GetCardimg(task.heroid);
        if (task.isstart == 0)
        {
            btnstart.SetActive(true);
            lingqubtn.SetActive(false);
            endbtn.SetActive(false);
            startimg.enabled = false;
            // When ismeet is 0, the start button stays visible but disabled, and a red marker is
            // appended to the description.
            if (task.ismeet == 0)
            {
                Button btn = btnstart.GetComponent<Button>();
                btn.interactable = false;
                des.text = task.description + "<color=red>{不足}</color>";
            }
            else
            {
                des.text = task.description;
                Button btn = btnstart.GetComponent<Button>();
                btn.interactable = true;
            }

        }
        else if (task.isstart == 1)
        {
            // A running task with time left shows the end-now button. At 0 it goes straight to
            // claim.
            if (cdtime > 0)
            {
                time.text = stom(cdtime);
                btnstart.SetActive(false);
                lingqubtn.SetActive(false);
                endbtn.SetActive(true);
                startimg.enabled = true;
            }
            else
            {
                time.text = "0m";
                btnstart.SetActive(false);
                lingqubtn.SetActive(true);
                endbtn.SetActive(false);
                startimg.enabled = false;
            }
        }
        else
        {
            time.text = "0m";
            btnstart.SetActive(false);
            endbtn.SetActive(false);
            lingqubtn.SetActive(true);
            startimg.enabled = false;
        }
    }

    public void StartTask()
    {
        Data_StartTask startdata = new Data_StartTask();
        startdata.characterId = Globals.It.MainPlayer.proMain.iCharacterId;
        startdata.taskid = id;
        Globals.It.SendMsg<Data_StartTask>(startdata, Const_ICommand.StartTask);
        // During guide step 9, the start button is lowered and the guide with id 9-3 is shown.
        if (Globals.It.MainPlayer.proMain.GuideStep == 9)
        {
            showStart(0);
            Globals.It.showGuid("9-3");
        }
    }
    public void GetTaskAward()
    {
        Data_GetTaskAward getdata = new Data_GetTaskAward();
        getdata.characterId = Globals.It.MainPlayer.proMain.iCharacterId;
        getdata.taskid = id;
        Globals.It.SendMsg<Data_GetTaskAward>(getdata, Const_ICommand.GetTaskAward);
        if (Globals.It.MainPlayer.proMain.GuideStep == 10)
        {
            showlingq(0);
        }      
    }
    /// <summary>
    /// Runs every second from Start. cdtime is in seconds, and isstart is never changed here, so
    /// once the timer reaches zero the same branch repeats on every tick.
    /// </summary>
    void countdown()
    {
        if (isstart == 1)
        {
            if (cdtime > 0)
            {
                cdtime -= 1;
                time.text = stom(cdtime);
            }
            else
            {
                lingqubtn.SetActive(true);
                endbtn.SetActive(false);
                startimg.enabled = false;
                time.text = "0m";
            }
        }
        else if (isstart == 2)
        {
            btnstart.SetActive(false);
            lingqubtn.SetActive(true);
            endbtn.SetActive(false);
            startimg.enabled = false;
            time.text = "0m";
        }
    }

    /// <summary>
    /// A field lambda cannot read this row's id. It sends the task id in nowtaskid instead, which
    /// endnow sets before calling it or passing it to the alert.
    /// </summary>
    System.Action end = () => {
        Data_EndTask enddata = new Data_EndTask();
        enddata.characterId = Globals.It.MainPlayer.proMain.iCharacterId;
        enddata.onlinegold = Globals.It.MainPlayer.proMain.onlinegold;
        enddata.taskid = Globals.It.MainPlayer.proMain.nowtaskid;
        Globals.It.SendMsg<Data_EndTask>(enddata, Const_ICommand.EndTask);
    };

    /// <summary>
    /// The cost label follows fragment: 2 gives 50k, 3 gives 100k, and any other value gives 20k.
    /// During guide step 10 the request is sent without confirmation.
    /// </summary>
    public void endnow()
    {
        Globals.It.MainPlayer.proMain.nowtaskid = id;
        if (Globals.It.MainPlayer.proMain.GuideStep == 10)
        {
            end();
            showEnd(0);
            return;
        }
        else
        {
            string str = "20k";
            switch (fragment)
            {
                case 2:
                    str = "50k";
                    break;
                case 3:
                    str = "100k";
                    break;
            }
            Globals.It.ShowAlert("是否花费" + str + "金币立即结束当前委托任务", end);
        }
    }
    /// <summary>
    /// Integer division drops the seconds, so 59 gives 0m and 150 gives 2m.
    /// </summary>
    string stom(int t)
    {
        return t / 60 + "m";
    }
    /// <summary>
    /// Sets canvas order 16 when isshow is 1 and 3 otherwise. The guide code passes 1 to lift a
    /// button and 0 to drop it.
    /// </summary>
    public void showStart(int isshow)
    {
        Canvas can = btnstart.GetComponent<Canvas>();
        can.sortingOrder = 3;
        if (isshow == 1)
        {
            can.sortingOrder = 16;
        }

    }
    public void showEnd(int isshow)
    {
        Canvas can = endbtn.GetComponent<Canvas>();
        can.sortingOrder = 3;
        if (isshow == 1)
        {
            can.sortingOrder = 16;
        }

    }
    public void showlingq(int isshow)
    {
        Canvas can = lingqubtn.GetComponent<Canvas>();
        can.sortingOrder = 3;
        if (isshow == 1)
        {
            can.sortingOrder = 16;
        }
    }
}
