/*
 * Shows one candidate hero in the picker and, on click, hands it through Globals to the slot whose
 * id was given to SetData.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rhero : MonoBehaviour {
	public Image choose;
	public Image head;
	public Text pos;
	public Text power;
	public Text name;

	private HeroJson rherojson;
	private int choosecardid;

	public void SetData(HeroJson json,int cardid)
	{
		choosecardid = cardid;
		rherojson = json;
		power.text = json.heropower.ToString ();
		name.text = json.heroname;
		head.sprite = Globals.It.GetCardimg (json.templateid);
		switch (json.pos) {
		case 1:
			pos.text = "GK";
			break;
		case 2:
			pos.text = "CB";
			break;
		case 3:
			pos.text = "MF";
			break;
		case 4:
			pos.text = "CF";
			break;
		}
	}

	public void onClick()
	{
		// Below guide step 10, only the two listed template ids can be chosen; clicks on other
		// heroes do nothing.
		if (Globals.It.MainPlayer.proMain.GuideStep < 10 && rherojson.templateid != 1500302 && rherojson.templateid != 1100107) {
			return;
		}

		Globals.It.setRelationCard(choosecardid, rherojson);
		if (Globals.It.MainPlayer.proMain.GuideStep < 10) {
			Globals.It.showGuid ();
		}
	}
}
