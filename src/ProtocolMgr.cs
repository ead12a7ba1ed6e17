/*
 * Routes incoming server messages to handlers by command number. Awake creates the table, Start
 * registers one instance of each handler type, and Process looks up the message's command and
 * calls every handler registered for it, in registration order. A message with no registered
 * handler is logged and then dropped.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class ProtocolMgr : MonoBehaviour {
	/// <summary>
	/// Keyed by iCommand; a list per key lets several handlers share one command.
	/// </summary>
	private Dictionary<int, List<IProtocol>> m_Protocols;


	void Awake() {
		m_Protocols = new Dictionary<int, List<IProtocol>> ();
	}

	/// <summary>
	/// Registration runs in Start, after Awake has created the table; a message processed before
	/// Start has run finds no handler.
	/// </summary>
	void Start()
	{
		Register (new GetServerTimeProtocol ());

		Register (new GetServerlistProtocol ());

		Register (new DengluProtocol ());

		Register (new RegisterProtocol ());

		Register (new RoleEnterGameProtocol ());

		Register (new PlayerStatProtocol ());

		Register (new GetMailsProtocol ());

		Register (new ReadMailProtocol ());

		Register (new DeleteMailProtocol ());

		Register (new LQMailItemProtocol ());

		Register (new GetHeroListProtocol ());

		Register (new GetSmeltInfoProtocol ());

		Register (new SmeltSPProtocol ());

		Register (new HeroLvUpProtocol ());

		Register (new CreateRoleProtocol ());

		Register (new SaveFormationProtocol ());

		Register (new ChallengeProtocol ());

		Register (new MatchResultProtocol ());

		Register (new GetTaskProtocol ());

		Register (new RefreshAllTaskProtocol ());

		Register (new StartTaskProtocol ());

		Register (new EndTaskProtocol ());

		Register (new GetTaskAwardProtocol ());

		Register (new GetFameInfoProtocol ());

		Register (new GetMyFameInfoProtocol ());

		Register (new CompoundHeroProtocol ());

		Register (new GetRelationTempListProtocol ());

		Register (new GetRelationStudyProtocol ());

		Register (new BeginRelationStudyProtocol ());

		Register (new GetRelationResultProtocol ());

		Register (new GetArenaInfoProtocol ());

		Register (new GetOpInfoProtocol ());

		Register (new GetPvpMatchInfoProtocol ());

		Register (new PvpMatchResultProtocol ());

		Register (new GetRankListProtocol ());

		Register (new LoginChatServerProtocol ());

		Register (new ReciveChatMsgProtocol ());

		Register (new JiXunProtocol ());

		Register (new GetShopInfoProtocol ());

		Register (new BuyShopSpProtocol ());

		Register (new RefreshShopSpProtocol ());

		Register (new GetActivitiesProtocol ());

		Register (new GetSignInfoProtocol ());

		Register (new SignUpProtocol ());

		Register (new ChangeNicknameProtocol ());

		Register (new GetTupoInfoProtocol ());

		Register (new HeroTupoProtocol ());

		Register (new GetJJCRwdProtocol ());
	}

	/// <summary>
	/// A null handler is ignored; a second handler for an existing command is appended rather than
	/// replacing the first, so both run.
	/// </summary>
	public void Register(IProtocol protocol) {
		if (protocol == null) {
			return;
		}
		if (m_Protocols.ContainsKey (protocol.iCommand)) {
			m_Protocols[protocol.iCommand].Add(protocol);
		} else {
			List<IProtocol> lps = new List<IProtocol> ();
			lps.Add (protocol);
			m_Protocols.Add (protocol.iCommand, lps);
		}
	}

	/// <summary>
	/// Returns null, not an empty list, for an unknown command, so callers must check.
	/// </summary>
	public List<IProtocol> GetProtocol (int iCommand) {
		if (m_Protocols.ContainsKey (iCommand)) {
			return m_Protocols [iCommand];
		} else {
			return null;
		}
	}

	public void Process(Message_Body body) {
		// Logs every message with its command and its body decoded as UTF-8, before dispatch.
		Debug.LogWarning (string.Format(":::{0}:{1}", body.iCommand, Encoding.UTF8.GetString(body.body)));
		List<IProtocol> lps = GetProtocol (body.iCommand);
		if (lps != null && lps.Count > 0) {
			// The same Message_Body goes to each handler, and each one parses the body itself.
			lps.ForEach(delegate(IProtocol protocol){
				protocol.Process (body);
			});
		}
	}
}
