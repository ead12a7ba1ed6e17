/*
 * Handles the relation-template reply. On success the same data feeds the template list and the
 * player's own relation list, and then checkRelation runs. On failure it clears the waiting
 * overlay and shows the server's message. A null parse does nothing.
 */
using UnityEngine;

/// <summary>
/// 获取默契模板协议
/// </summary>
public class GetRelationTempListProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.GetRelationTempList;
        }
    }

    public GetRelationTempListProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_GetRelationTempList_R recive_info = Globals.ToObject<Data_GetRelationTempList_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                //获取默契列表
                if (Globals.It.MainPlayer.matchMain.lRelationTempList.Count == 0)
                {
                    // Runs only while the template list is empty. Later replies keep the first
                    // template list and update just the player's own relations.
                    Globals.It.MainPlayer.matchMain.SetRelationTempList(recive_info.data);
                }
                //我的默契
                Globals.It.MainPlayer.matchMain.SetMyRelationList(recive_info.data);
                Globals.It.checkRelation();
            }
            else
            {
                Globals.It.HideWaiting();
                Globals.It.ShowWarn(recive_info.message);
            }
        }
        else
        { }
    }
}
