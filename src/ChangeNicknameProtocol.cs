/*
 * Handles a nickname change reply: on success it closes the guide view, refreshes and shows the
 * main view, and sends the new name to the chat server, connecting first when needed; on failure
 * it shows the server's message.
 */
using UnityEngine;
using System;

public class ChangeNicknameProtocol : IProtocol {
	public ChangeNicknameProtocol() {
	}

	#region IProtocol implementation

	public void Process (Message_Body info)
	{
		Data_ChangeNickname_R getData = Globals.ToObject<Data_ChangeNickname_R> (info.body);
		if (getData != null) {
			if (getData.result) {
				Globals.It.HideWaiting ();
				if (getData.message != string.Empty) {
					Globals.It.ShowSuccess("修改成功");
				}
				Globals.It.DestoryGuideView();
				Globals.It.MainPlayer.proMain.bNeedRefresh = true;
				Globals.It.ShowMainView ();
				// Built as a delegate so the same send can run at once or be handed to ChatConnect
				// when chat is not yet connected.
				Action act = delegate() {
					Data_ChangeChatName nameInfo=new Data_ChangeChatName{
						characterid=Globals.It.MainPlayer.proMain.iCharacterId,
						name=getData.data.name};
					Globals.It.SendChatMsg<Data_ChangeChatName>(nameInfo,Const_ICommand.ChangeChatName);
				};
				if (!Globals.It.ChatConnected) {
					Globals.It.ChatConnect(act);
				}else {
					act();
				}
			} else {
				Globals.It.HideWaiting ();
				Globals.It.ShowWarn(getData.message,null);
			}
		} else {
		}
	}

	public int iCommand {
		get {
			return Const_ICommand.ChangeNickname;
		}
	}
	#endregion
}
