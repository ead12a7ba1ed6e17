/*
 * Shows one of the player's fighters during a fight. SetData loads the hero's stats, head prefab,
 * position icon and hp bar. When end runs, damage sums the bipin of every NpcFighter-tagged
 * object, divides that sum by the number of MyFighter-tagged objects, and shows the result. The
 * fighter whose hid matches fightleader also schedules FightEnd one second later.
 */
using UnityEngine;
using UnityEngine.UI;
public class MyFighter : MonoBehaviour 
{
	private GameObject heroobj;
	public Text textbipin;
	public Text textname;
	public Text textdmg;
	public Image pos;
	public Slider hpbar;
	public int hid;
	public GameObject soccer;
	public int tili;
	public int bipin;
	public int maxtili;
	public Sprite[] posimg;
	private int dmg;
	public Animator dmgani;

	public void SetData(HeroJson hero)
	{
		dmg = 0;
		textdmg.enabled = false;
		hid=hero.id;
		tili=hero.nowtili;
		bipin=hero.bipin;
		maxtili=hero.tili;
		// Head prefabs live at Heads/<templateid>/<templateid>; a missing one leaves heroobj null,
		// and the card is shown without a head.
		heroobj=(GameObject)Resources.Load("Heads/"+hero.templateid+"/"+hero.templateid);
		if (heroobj != null)
		{
			GameObject head = GameObject.Instantiate(heroobj);
			head.transform.SetParent(transform);
			head.transform.localScale = new Vector3(1f, 1f, 1f);
			RectTransform rt = head.GetComponent<RectTransform>();
			rt.sizeDelta=new Vector2(0,0);
		}
		// pos values 1 to 4 select posimg[0] to posimg[3]. Any other value keeps the current
		// sprite.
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
		// Example: nowtili 30 of tili 120 gives a bar value of 0.25.
		hpbar.value=float.Parse(tili.ToString())/float.Parse(maxtili.ToString());
	}
	public void showsoccer()
	{
		soccer.SetActive (true);
	}
	public void end()
	{
		damage ();
		if (hid == Globals.It.MainPlayer.matchMain.fightleader.id) {
			Invoke ("fightend", 1f);
		}
	}
	void fightend()
	{
		Globals.It.FightEnd ();
	}

	void damage()
	{
		dmgani.SetTrigger ("show");
		GameObject[] npcfighterobjs=GameObject.FindGameObjectsWithTag("NpcFighter");
		GameObject[] myfighterobjs=GameObject.FindGameObjectsWithTag("MyFighter");
		foreach(GameObject obj in npcfighterobjs)
		{
			NpcFighter herofight=obj.GetComponent<NpcFighter>();
			dmg+=herofight.bipin;
		}
		// Integer division drops the remainder: NPC bipin 10, 20 and 35 over two fighters gives 65
		// / 2 = 32.
		dmg = dmg / myfighterobjs.Length;
		textdmg.enabled = true;
		textdmg.text = "-" + dmg.ToString ();
	}
}
