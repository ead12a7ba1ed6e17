/*
 * Handles a challenge reply by storing the returned NPC hero list in the player's data before
 * opening the match view, so the view sees the new lineup; on failure the server's message is
 * shown.
 */
using UnityEngine;

public class ChallengeProtocol : IProtocol {
	public ChallengeProtocol() {
	}

	#region IProtocol implementation

	public void Process (Message_Body info)
	{

		Data_Challenge_R getData=Globals.ToObject<Data_Challenge_R>(info.body);
		if(getData!=null)
		{
			if(getData.result)
			{
				Globals.It.MainPlayer.proMain.SetNpcHeroList(getData.data);
				Globals.It.ShowMatchView();
				Globals.It.HideWaiting();
			}
			else
			{
				Globals.It.HideWaiting();
				Globals.It.ShowWarn(getData.message,null);
			}
		}
	}

	public int iCommand {
		get {
			return Const_ICommand.Challenge;
		}
	}
	#endregion
}
