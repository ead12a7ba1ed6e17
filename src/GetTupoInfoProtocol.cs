/*
 * Handles the reply with a hero's Tupo info. On success it clears the waiting overlay and passes
 * the data to showTupo. On failure it clears the overlay and shows the server's message. A null
 * parse does nothing.
 */
using UnityEngine;

/// <summary>
/// 获取球员突破信息
/// </summary>
public class GetTupoInfoProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.GetTupoInfo;
        }
    }

    public GetTupoInfoProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_GetTupoInfo_R recive_info = Globals.ToObject<Data_GetTupoInfo_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                Globals.It.HideWaiting();
                Globals.It.showTupo(recive_info.data);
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
