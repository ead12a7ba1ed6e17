/*
 * Handles the OP-info reply. On success it passes the data to SetArenaOpInfo and then clears the
 * waiting overlay. On failure it clears the overlay and shows the server's message. A null parse
 * does nothing.
 */
using UnityEngine;

/// <summary>
/// 获取OP信息
/// </summary>
public class GetOpInfoProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.GetOpInfo;
        }
    }

    public GetOpInfoProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_GetOpInfo_R recive_info = Globals.ToObject<Data_GetOpInfo_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.SetArenaOpInfo(recive_info.data);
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
