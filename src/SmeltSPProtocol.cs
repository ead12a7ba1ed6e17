/*
 * Handles the smelt reply without checking result. Any parsed reply flags proMain for refresh,
 * shows the main view and resets the smelt view with its data. The waiting overlay is cleared even
 * when parsing fails.
 */
using UnityEngine;

/// <summary>
/// 进行融合
/// </summary>
public class SmeltSPProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.SmeltSP;
        }
    }

    public SmeltSPProtocol()
    { }

    public void Process(Message_Body info)
    {
        Data_SmeltSP_R recive_info = Globals.ToObject<Data_SmeltSP_R>(info.body);
        if (recive_info != null)
        {
            Globals.It.HideWaiting();
            Globals.It.MainPlayer.proMain.bNeedRefresh = true;
            Globals.It.ShowMainView();
            Globals.It.ResetSemltView(recive_info.data);
        }
        else
        {
            Globals.It.HideWaiting();
        }
    }
}
