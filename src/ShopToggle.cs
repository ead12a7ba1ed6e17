/*
 * Requests a shop's contents when its tab toggle turns on. The toggle's GameObject name picks the
 * shop category: spTog 2, jbTog 1, jjcTog 3, rlTog 4. Each request shows the waiting overlay and
 * sends GetShopInfo for the current character.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopToggle : MonoBehaviour {
	public Toggle toggle;
	// Use this for initialization
	void Start () {
		toggle.onValueChanged.AddListener (OnValueChanged);
	}
	
	private void OnValueChanged(bool check)
	{
		// Turning a toggle off is ignored, so switching tabs sends one request, from the tab being
		// turned on. Unknown names send nothing.
		if (check) {
			
			if (toggle.name == "spTog") {
				Globals.It.ShowWaitingImmediate ();
				Data_GetShopInfo data = new Data_GetShopInfo () {
					characterId = Globals.It.MainPlayer.proMain.iCharacterId,
					shopCategory=2
				};
				Globals.It.SendMsg<Data_GetShopInfo>(data, Const_ICommand.GetShopInfo);
			} else if (toggle.name == "jbTog") {
				Globals.It.ShowWaitingImmediate ();
				Data_GetShopInfo data = new Data_GetShopInfo () {
					characterId = Globals.It.MainPlayer.proMain.iCharacterId,
					shopCategory=1
				};
				Globals.It.SendMsg<Data_GetShopInfo>(data, Const_ICommand.GetShopInfo);
			} else if (toggle.name == "jjcTog") {
				Globals.It.ShowWaitingImmediate ();
				Data_GetShopInfo data=new Data_GetShopInfo(){
					characterId = Globals.It.MainPlayer.proMain.iCharacterId,
					shopCategory=3
				};
				Globals.It.SendMsg<Data_GetShopInfo>(data, Const_ICommand.GetShopInfo);
			} else if (toggle.name == "rlTog") {
				Globals.It.ShowWaitingImmediate ();
				Data_GetShopInfo data = new Data_GetShopInfo () {
					characterId = Globals.It.MainPlayer.proMain.iCharacterId,
					shopCategory=4
				};
				Globals.It.SendMsg<Data_GetShopInfo>(data, Const_ICommand.GetShopInfo);
			}
		}
	}
}
