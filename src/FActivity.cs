/*
 * A list entry for one activity. SetData must run first: it keeps the activity and its child
 * entries and shows the title. onClick then passes both to showActivityInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class FActivity : MonoBehaviour
{
    public Text title;

    private Data_GetActivities_R.factivitylist finfo;
    private Data_GetActivities_R.cactivitylist[] clist;

    public FActivity() {}

    public void SetData(Data_GetActivities_R.factivitylist fdata, Data_GetActivities_R.cactivitylist[] cdata)
    {
        finfo = fdata;
        clist = cdata;
        title.text = fdata.title;
    }

    public void onClick()
    {
        Globals.It.showActivityInfo(finfo, clist);
    }
}
