/*
 * Handles the fame-info reply. On success it clears the waiting overlay and stores the data with
 * proMain.setFameInfoList, without opening any view. On failure it clears the overlay and shows
 * the server's message. A null parse does nothing.
 */
using UnityEngine;

/// <summary>
/// 球员碎片
/// </summary>
public class GetFameInfoProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.GetFameInfo;
        }
    }

    public GetFameInfoProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_GetFameInfo_R recive_info = Globals.ToObject<Data_GetFameInfo_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.HideWaiting();
                Globals.It.MainPlayer.proMain.setFameInfoList(recive_info.data);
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
