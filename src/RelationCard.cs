/*
 * Drives one slot in the relation-study lineup. SetData locks the slot's buttons while a study
 * runs and hides the hero panel. When a hero is given, it replaces the slot's previous hero in the
 * player's relationhero list and shows its stats and relation bonus. onClick asks Globals to open
 * the hero picker for this slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RelationCard: MonoBehaviour
{
	public int cardid;
	public GameObject heroinfo;
	public Image pos;
	public Image head;
	public Image rimg;
	public Text power;
	public Text hname;
	public Text destext;
	public Text nametext;
	public Sprite[] posimgs;
	public HeroJson herojson;
	public Button addbtn;
	public Button headbtn;
	public void SetData(int i,HeroJson json,int isstart)
	{
		if (isstart > 0) {
			addbtn.interactable = false;
			headbtn.interactable = false;
		} else {
			addbtn.interactable = true;
			headbtn.interactable = true;
		}
		cardid = i;
		heroinfo.gameObject.SetActive (false);
		heroinfo.gameObject.GetComponent<Canvas> ().sortingOrder = 0;
		if (json != null) {
			// The previous hero is removed first so reassigning a slot doesn't leave both heroes
			// in relationhero; List.Remove just returns false when the item is absent.
			Globals.It.MainPlayer.proMain.relationhero.Remove(herojson);
			Globals.It.MainPlayer.proMain.relationhero.Add(json);
			herojson = json;
			heroinfo.gameObject.SetActive (true);
			heroinfo.gameObject.GetComponent<Canvas> ().sortingOrder = 6;
			power.text = json.heropower.ToString();
			hname.text = json.heroname;
			switch (json.pos){
				case 1:pos.sprite=posimgs[0];break;
				case 2:pos.sprite=posimgs[1];break;
				case 3:pos.sprite=posimgs[2];break;
				case 4:pos.sprite=posimgs[3];break;
			}
			head.sprite = Globals.It.GetCardimg(json.templateid);
			if (json.rtid > 0) {
				foreach (RelationTempJson rj in Globals.It.MainPlayer.matchMain.lRelationTempList) {
					if (json.rtid == rj.id) {
						nametext.text = rj.rname;
						// The %s placeholder gets the bonus plus a percent sign; for example,
						// rdata 15 inserts "15%".
						destext.text = rj.des.Replace ("%s", json.rdata.ToString () + "%");
					}
				}
				rimg.enabled = true;
				rimg.sprite = Globals.It.GetRonimg (json.rtid);
			} else {
				rimg.enabled=false;
				nametext.text = string.Empty;
				destext.text = string.Empty;
			}
		}
	}


	/// <summary>
	/// Sorting order becomes 16 when isshow is 1, otherwise 5, so the guide can raise this button
	/// above other canvases.
	/// </summary>
	public void showadd(int isshow){
		Canvas addcanvas = addbtn.GetComponent<Canvas> ();
		addcanvas.sortingOrder = 5;
		if (isshow == 1) {
			addcanvas.sortingOrder = 16;
		}
	}


	public void onClick()
	{
		Globals.It.showMyheros (cardid);
		// At guide step 5 the highlight is dropped and the guide advances.
		if (Globals.It.MainPlayer.proMain.GuideStep == 5) {
			showadd (0);
			Globals.It.showGuid ();
		}
	}
}
