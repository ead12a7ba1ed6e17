/*
 * Handles the smelt-info reply. On success it clears the waiting overlay and passes the data to
 * ShowSemltView. On failure it clears the overlay and shows the server's message. A null parse
 * does nothing.
 */
using UnityEngine;

/// <summary>
/// 获取融合信息
/// </summary>
public class GetSmeltInfoProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.GetSmeltInfo;
        }
    }

    public GetSmeltInfoProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_GetSmeltInfo_R recive_info = Globals.ToObject<Data_GetSmeltInfo_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.HideWaiting();
                Globals.It.ShowSemltView(recive_info.data);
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
