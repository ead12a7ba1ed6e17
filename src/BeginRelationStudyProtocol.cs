/*
 * Handles the server reply to starting a relation study: on success it refreshes the relation view
 * and returns to the main view, moving the tutorial from step 5 to 6; on failure it shows the
 * server's message.
 */
using UnityEngine;

public class BeginRelationStudyProtocol : IProtocol {
	public BeginRelationStudyProtocol() {
	}

	#region IProtocol implementation

	public void Process (Message_Body info)
	{
		Data_GetRelationStudyInfo_R getData=Globals.ToObject<Data_GetRelationStudyInfo_R>(info.body);
		if(getData!=null)
		{
			if(getData.result)
			{
				Globals.It.HideWaiting();
				Globals.It.refreshRelationView(getData.data);
				// Set before ShowMainView so the main view reloads player data when it is shown.
				Globals.It.MainPlayer.proMain.bNeedRefresh=true;
				Globals.It.ShowMainView();
				if (Globals.It.MainPlayer.proMain.GuideStep == 5) {
					Globals.It.MainPlayer.proMain.GuideStep=6;
					Globals.It.showGuid("5-10");
				}
			}
			else
			{
				Globals.It.HideWaiting();
				Globals.It.ShowWarn(getData.message,null);
			}
		}
		else {
		}
	}

	public int iCommand {
		get {
			return Const_ICommand.BeginRelationStudy;
		}
	}
	#endregion
}
