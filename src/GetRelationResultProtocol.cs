/*
 * Handles the relation-training result. On success it fills the relation's description template
 * and shows it in a message built with showrelationview as its callback. On failure the server's
 * message gets the same callback. Guide step 6 triggers entry 0-0 right away.
 */
using UnityEngine;

/// <summary>
/// 获取默契修炼结果协议
/// </summary>
public class GetRelationResultProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.GetRelationResult;
        }
    }

    public GetRelationResultProtocol()
    { }

    /// <summary>
    /// Passed to ShowWarn as its callback. It refreshes the hero list, relation info and relation
    /// view in that order, then moves guide step 6 on to entry 5-12.
    /// </summary>
    private System.Action showrelationview = () =>
    {
        //刷新界面
        Globals.It.RefreshHeroList();
        Globals.It.RefreshRelationInfo();

        Globals.It.refreshRelationView(null);

        if (Globals.It.MainPlayer.proMain.GuideStep == 6)
        {
            Globals.It.showGuid("5-12");
        }
    };

    public void Process(Message_Body info)
    {
        Data_GetRelationResult_R recive_info = Globals.ToObject<Data_GetRelationResult_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.HideWaiting();

                // Every %s in rdes becomes num followed by a percent sign. For example, "+%s
                // speed" with num 15 gives "+15% speed".
                string des = recive_info.data.rdes.Replace("%s", recive_info.data.num.ToString() + "%");

                string message = "恭喜您的球员获得默契：《<color=red>" + recive_info.data.rname + "</color>》\n<color=blue>" + des + "</color>";

                Globals.It.ShowWarn(message, showrelationview);

                if (Globals.It.MainPlayer.proMain.GuideStep == 6)
                {
                    Globals.It.showGuid("0-0");
                }
            }
            else
            {
                Globals.It.HideWaiting();
                Globals.It.ShowWarn(recive_info.message, showrelationview);
            }
        }
        else
        { }
    }
}
