/*
 * Handles the create-role reply. On success it swaps the create-role view for the enter-game view
 * and clears the waiting overlay. On failure it clears the overlay and shows the server's message.
 * A null parse does nothing.
 */
using UnityEngine;

public class CreateRoleProtocol : IProtocol
{
    public int iCommand
    {
        get
        {
            return Const_ICommand.CreateRole;
        }
    }

    public CreateRoleProtocol()
    {
    }

    public void Process(Message_Body info)
    {
        Data_CreateRole_R recive_info = Globals.ToObject<Data_CreateRole_R>(info.body);

        if (recive_info != null)
        {
            Debug.Log(recive_info.result);
            if (recive_info.result)
            {
                Globals.It.DestoryCreateRoleView();
                Globals.It.ShowEnterGameView();
                Globals.It.HideWaiting();
            }
            else
            {
                Globals.It.HideWaiting();
                Globals.It.ShowWarn(recive_info.message);
            }
        }
    }
}
