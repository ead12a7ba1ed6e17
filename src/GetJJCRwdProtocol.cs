/*
 * Handles the arena rank-reward claim reply. On success it clears the waiting overlay and passes
 * the data to showArenaRwd. On failure it clears the overlay and shows the server's message. A
 * null parse does nothing.
 */
using UnityEngine;

/// <summary>
/// 领取竞技场排名奖励
/// </summary>
public class GetJJCRwdProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.GetJJCRwd;
        }
    }

    public GetJJCRwdProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_GetJJCRwd_R recive_info = Globals.ToObject<Data_GetJJCRwd_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.HideWaiting();
                Globals.It.showArenaRwd(recive_info.data);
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
