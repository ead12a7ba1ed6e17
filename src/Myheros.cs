/*
 * Fills a grid with one entry per owned hero that is not in relationhero, passing cardid to each
 * entry. The old entries are cleared first, and the prefab used depends on the guide step;
 * showherorect and onClose only toggle visibility.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Myheros : MonoBehaviour {
	public GridLayoutGroup grid;
	public GameObject rhero;
	public GameObject rhero2;
	public GameObject herorect;

	public void init(int cardid){
		// Destroy takes effect at the end of the frame, so the old entries still sit in the grid
		// while the new ones are added.
		destoryrhero ();
		List<HeroJson> herolist = new List<HeroJson> ();
		foreach (HeroJson json in Globals.It.MainPlayer.proMain.lHeroList) {
			if (!Globals.It.MainPlayer.proMain.relationhero.Contains (json)) {
				herolist.Add (json);
			}
		}
		for (int i = 0; i < herolist.Count; i++) {
			// At guide step 5 entries come from rhero, and two template ids get a Canvas sorting
			// order of 16, drawing them over lower-ordered canvases; any other step uses rhero2.
			if (Globals.It.MainPlayer.proMain.GuideStep == 5) {
				GameObject obj = Instantiate (rhero);
				Rhero r = obj.GetComponent<Rhero> ();
				r.SetData (herolist [i], cardid);
				obj.transform.SetParent (grid.transform);
				obj.transform.localScale = new Vector2 (1, 1);
				if (herolist[i].templateid==1500302) {
					Canvas cv = obj.GetComponent<Canvas> ();
					cv.sortingOrder = 16;
				}
				if (Globals.It.MainPlayer.proMain.relationhero.Count>0&&herolist[i].templateid==1100107) {
					Canvas cv = obj.GetComponent<Canvas> ();
					cv.sortingOrder = 16;
				}
			} else {
				GameObject obj = Instantiate (rhero2);
				Rhero r = obj.GetComponent<Rhero> ();
				r.SetData (herolist [i], cardid);
				obj.transform.SetParent (grid.transform);
				obj.transform.localScale = new Vector2 (1, 1);
			}
		}
	}

	public void showherorect(int isshow){
		if (isshow == 1) {
			herorect.SetActive (true);
		} else {
			herorect.SetActive (false);
		}
	}

	public void onClose(){
		gameObject.SetActive (false);
	}

	private void destoryrhero(){
		foreach (Transform child in grid.transform) {
			Destroy (child.gameObject);
		}
	}
}
