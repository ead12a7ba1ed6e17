/*
 * Opponent counterpart of MyFighter. SetData fills stats, head, position icon and hp bar the same
 * way, and also zeroes the head's local rotation. On end, damage sums bipin over every
 * MyFighter-tagged object and divides by the number of NpcFighter-tagged objects to show a damage
 * figure. Unlike MyFighter, it schedules no fight end.
 */
using UnityEngine;
using UnityEngine.UI;

public class NpcFighter : MonoBehaviour {
	private GameObject heroobj;
	public Text textbipin;
	public Text textname;
	public Text textdmg;
	public Image pos;
	public Slider hpbar;
	public int hid;
	public GameObject soccer;
	public int tili;
	public int maxtili;
	public int bipin;
	public Sprite[] posimg;
	private int dmg;
	public Animator dmgani;

	public void SetData(HeroJson hero)
	{
		hid=hero.id;
		tili=hero.nowtili;
		maxtili=hero.tili;
		bipin=hero.bipin;
		dmg = 0;
		textdmg.enabled = false;
		heroobj=(GameObject)Resources.Load("Heads/"+hero.templateid+"/"+hero.templateid);
		if (heroobj != null)
		{
			GameObject head = GameObject.Instantiate(heroobj);
			head.transform.SetParent(transform);
			head.transform.localScale = new Vector3(1f, 1f, 1f);
			// Clears any rotation the prefab carries, so the head takes this card's orientation.
			head.transform.localEulerAngles = new Vector3 (0, 0, 0);
			RectTransform rt = head.GetComponent<RectTransform>();
			rt.sizeDelta=new Vector2(0,0);
		}
		switch(hero.pos)
		{
		case 1:
			pos.sprite=posimg[0];
			break;
		case 2:
			pos.sprite=posimg[1];
			break;
		case 3:
			pos.sprite=posimg[2];
			break;
		case 4:
			pos.sprite=posimg[3];
			break;
		}
		textbipin.text=hero.bipin.ToString();
		textname.text=hero.heroname;
		hpbar.value=float.Parse(tili.ToString())/float.Parse(maxtili.ToString());
	}
	public void showsoccer()
	{
		soccer.SetActive (true);
	}
	public void end()
	{
		damage ();
	}
	void damage()
	{
		dmgani.SetTrigger ("show");
		GameObject[] npcfighterobjs=GameObject.FindGameObjectsWithTag("NpcFighter");
		GameObject[] myfighterobjs=GameObject.FindGameObjectsWithTag("MyFighter");
		foreach(GameObject obj in myfighterobjs)
		{
			MyFighter herofight=obj.GetComponent<MyFighter>();
			dmg+=herofight.bipin;
		}
		// Example: player bipin 40 and 50 over three NPC fighters gives 90 / 3 = 30, shown as -30.
		dmg = dmg / npcfighterobjs.Length;
		textdmg.enabled = true;
		textdmg.text = "-" + dmg.ToString ();
	}
}
