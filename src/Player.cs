/*
 * Holds one player's profile and match data, both created in Awake and set only here.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	public PlayerPropertyMain proMain { get; private set; }
	public MatchPropertyMain matchMain { get; private set; }
	void Awake()
	{
		proMain = new PlayerPropertyMain();
		matchMain = new MatchPropertyMain();
	}
}
