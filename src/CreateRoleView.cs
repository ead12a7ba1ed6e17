/*
 * Validates the typed role name and sends a CreateRole request with the user id and name.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreateRoleView : MonoBehaviour {
	public Text labelName;

	public void show() {
	}

	public void onEnter() {
		string sRoleName = labelName.text.Trim();
		// Names must be 3 to 9 characters after trimming; e.g. "ab" fails.
		if (string.IsNullOrEmpty(sRoleName) || sRoleName.Length < 3 || sRoleName.Length > 9) {
			Globals.It.ShowWarn(3, null);
			return;
		}
		// Wrapping the send lets it run after Connect when offline, or at once otherwise.
		System.Action callback = delegate() {
			Data_CreateRole postData = new Data_CreateRole();
			postData.userId = Globals.It.MainPlayer.proMain.iUserID;
			postData.nickname = sRoleName;
			
			Globals.It.SendMsg<Data_CreateRole>(postData, Const_ICommand.CreateRole);
		};
		
		Globals.It.ShowWaiting();
		if (!Globals.It.Connected) {
			Globals.It.Connect(callback);
		} else {
			callback();
		}
	}
}
