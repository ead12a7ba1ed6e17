/*
 * Lists the player's commission tasks as Task rows and handles refreshing them. show builds rows
 * from the first three entries of the player's task list, and refreshtask later rewrites those
 * rows in order. refreshAllTask refuses while any object tagged Task is running or finished.
 * Otherwise it asks for confirmation and sends the refresh request through sendrefresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class TaskView : MonoBehaviour {
    public GridLayoutGroup grid;
    public GameObject taskinfo;
    public Button btnclose;

    /// <summary>
    /// Runs only after the player confirms the alert. It shows the waiting overlay before sending.
    /// </summary>
    System.Action sendrefresh = () => {
        Globals.It.ShowWaiting();
        Data_RefreshAllTask refreshdata = new Data_RefreshAllTask();
        refreshdata.characterId = Globals.It.MainPlayer.proMain.iCharacterId;
        refreshdata.onlinegold = Globals.It.MainPlayer.proMain.onlinegold;
        Globals.It.SendMsg<Data_RefreshAllTask>(refreshdata, Const_ICommand.RefreshAllTask);
    };

    public void show()
    {     
        List<TaskJson> taskls = new List<TaskJson>();
        foreach (TaskJson taskJson in Globals.It.MainPlayer.proMain.lTaskList)
        {
            taskls.Add(taskJson);
        }

        // Assumes the task list has at least three entries; only the first three are shown.
        for (int i = 0; i < 3; i++)
        {
            GameObject taskObj = Instantiate(taskinfo);
            Task task = taskObj.GetComponent<Task>();
            task.SetData(taskls[i]);
            taskObj.transform.SetParent(grid.transform);
            taskObj.transform.localScale = Vector2.one;
            // In guide step 9, only the third row's start button is lifted.
            if (Globals.It.MainPlayer.proMain.GuideStep == 9 && i == 2)
            {
                task.showStart(1);
            }

        }
    }
    /// <summary>
    /// Updates the rows in place, row i from the player's task i, so tasks with new ids (refresh,
    /// claim) replace the old ones.
    /// </summary>
    public void refreshtask()
    {
        List<TaskJson> tasks = Globals.It.MainPlayer.proMain.lTaskList;
        for (int i = 0; i < grid.transform.childCount && i < tasks.Count; i++)
        {
            Task task = grid.transform.GetChild(i).GetComponent<Task>();
            task.SetData(tasks[i]);
            // In guide step 10, every rewritten row lifts both its end-now and claim buttons.
            if (Globals.It.MainPlayer.proMain.GuideStep == 10)
            {
                task.showEnd(1);
                task.showlingq(1);
            }
        }
    }

    public void onClose()
    {
        Globals.It.DestoryTaskView();
        Globals.It.ReshowMainView();
        if (Globals.It.MainPlayer.proMain.GuideStep == 10)
        {
            Globals.It.showGuid("10-1"); 
        }
    }

    public void refreshAllTask()
    {
        bool isStart = false;
        GameObject[] list = GameObject.FindGameObjectsWithTag("Task");
        foreach (GameObject go in list)
        {
            Task task = go.GetComponent<Task>();
            // Both isstart 1 (running) and 2 (finished) block the refresh.
            if(task.isstart>0)
            {
                isStart = true;
            }
        }

        if (isStart)
        {
            Globals.It.ShowWarn("委托任务正在进行，无法刷新", null);
        }
        else
        {
            Globals.It.ShowAlert("是否花费10k金币刷新当前3个委托任务", sendrefresh);
        }
    }

    /// <summary>
    /// isshow 1 lifts the close button to order 16; any other value sets order 0.
    /// </summary>
    public void showclosetask(int isshow)
    {
        Canvas can = btnclose.GetComponent<Canvas>();

        can.sortingOrder = 0;
        if (isshow == 1)
        {
            can.sortingOrder = 16;
        }
    }
}
