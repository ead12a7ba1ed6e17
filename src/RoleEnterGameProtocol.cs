/*
 * Handles the enter-game reply. If the account has no role, it sends a CreateRole message. If it
 * has a role, it stores the role data and calls GetFameInfo. It then shows the main view, or
 * refreshes the hero list first when no heroes are loaded yet. On failure it shows the server's
 * message.
 */
using UnityEngine;

/// <summary>
/// 进入游戏
/// </summary>
public class RoleEnterGameProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.RoleEnterGame;
        }
    }

    public RoleEnterGameProtocol()
    {
    }

    public void Process(Message_Body info)
    {
        Data_RoleEnterGame_R recive_info = Globals.ToObject<Data_RoleEnterGame_R>(info.body);
        if (recive_info != null)
        {
            if (recive_info.result)
            {
                if (!recive_info.data.hasRole)
                {
                    // Sends CreateRole for the current user id. It is kept as an action so it can
                    // run either through Connect or at once when already connected.
                    System.Action action = () =>
                    {
                        Data_CreateRole data = new Data_CreateRole() { userId = Globals.It.MainPlayer.proMain.iUserID };
                        Globals.It.SendMsg<Data_CreateRole>(data, Const_ICommand.CreateRole);
                    };

                    Globals.It.ShowWaiting();
                    if (!Globals.It.Connected)
                    {
                        Globals.It.Connect(action);
                    }
                    else
                    {
                        action();
                    }
                }
                else
                {
                    Globals.It.MainPlayer.proMain.SetRoleEnterGame(recive_info.data);
                    Globals.It.GetFameInfo();

                    if (Globals.It.MainPlayer.proMain.lHeroList.Count == 0)
                    {
                        // The waiting overlay stays up here. The GetHeroList handler's success
                        // path is where the login view is removed and the main view shown.
                        Globals.It.RefreshHeroList();
                    }
                    else
                    {
                        Globals.It.HideWaiting();
                        Globals.It.DestoryDengluView();
                        Globals.It.ShowMainView();
                    }
                }
            }
            else
            {
                Globals.It.HideWaiting();
                Globals.It.ShowWarn(recive_info.message);
            }
        }
    }
}
