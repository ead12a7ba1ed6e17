/*
 * Handles the player's own fame-info reply. On success it stores the list and opens the fame view.
 * At guide step 2 it also calls showGuid with no entry named. It clears the waiting overlay last.
 * On failure it clears the overlay and shows the server's message.
 */
using UnityEngine;

/// <summary>
/// 球员碎片
/// </summary>
public class GetMyFameInfoProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.GetMyFameInfo;
        }
    }

    public GetMyFameInfoProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_GetMyFameInfo_R recive_info = Globals.ToObject<Data_GetMyFameInfo_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.MainPlayer.proMain.setMyFameInfoList(recive_info.data);

                Globals.It.ShowFameView();

                if (Globals.It.MainPlayer.proMain.GuideStep == 2)
                {
                    Globals.It.showGuid();
                }

                Globals.It.HideWaiting();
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
