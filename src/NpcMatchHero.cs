/*
 * Opponent twin of MyMatchHero. It stores hid, tili, maxtili and bipin, and attaches the head
 * prefab with scale one and rotation cleared. ResetData refreshes only tili from later hero data.
 */
using UnityEngine;

public class NpcMatchHero : MonoBehaviour {
	private GameObject heroobj;
	public int hid;
	public int tili;
	public int maxtili;
	public int bipin;
	public void SetData(HeroJson hero)
	{
		hid=hero.id;
		tili=hero.nowtili;
		maxtili = hero.tili;
		bipin = hero.bipin;
		heroobj=(GameObject)Resources.Load("Heads/"+hero.templateid+"/"+hero.templateid);
		if (heroobj != null)
		{
			GameObject head = GameObject.Instantiate(heroobj);
			head.transform.SetParent(transform);
			head.transform.localScale = new Vector3(1f, 1f, 1f);
			head.transform.localEulerAngles = new Vector3 (0, 0, 0);
			RectTransform rt = head.GetComponent<RectTransform>();
			rt.sizeDelta=new Vector2(0,0);
		}
	}
	public void ResetData(HeroJson hero){
		tili=hero.nowtili;
	}
}
