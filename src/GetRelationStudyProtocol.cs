/*
 * Handles the relation-training info reply. On success it opens the relation view with the data
 * and clears the waiting overlay. At guide step 5 it also calls showGuid with no entry named. On
 * failure it clears the overlay and shows the server's message.
 */
using UnityEngine;

/// <summary>
/// 获取默契修炼协议
/// </summary>
public class GetRelationStudyProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.GetRelationStudy;
        }
    }

    public GetRelationStudyProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_GetRelationStudyInfo_R recive_info = Globals.ToObject<Data_GetRelationStudyInfo_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.ShowRelationView(recive_info.data);
                Globals.It.HideWaiting();

                if (Globals.It.MainPlayer.proMain.GuideStep == 5)
                {
                    Globals.It.showGuid();
                }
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
