/*
 * Fills one bench card from a HeroJson. It keeps the id and the record itself so a later lineup
 * swap can read them, then shows the name, position icon and label, card image and value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BenchHero : MonoBehaviour 
{	
	/*此脚本是替补球员的界面显示
	 * heroname : 替补球员姓名；heroimg：替补球员人物图片；power：替补球员身价
	 * hid:替补球员ID；herojson:替补球员数据（用于换位操作）
	 * 显示数据函数：SetData（HeroJson hero）
*/
	public Text heroname,heropower,heropos;
	public Image heroposimg;
	public Sprite[] posimgs;
	public Image heroimg;
	public int hid;
	public HeroJson herojson;


	public void SetData(HeroJson hero)
	{
		hid = hero.id;
		herojson = hero;
		heroname.text = hero.heroname;

		// A pos of 1 to 4 picks posimgs index pos minus 1. Any other value leaves the card's
		// previous icon and label in place.
		switch (hero.pos) {
		case 1:
			heroposimg.sprite = posimgs [0];
			heropos.text = "门将";
			break;
		case 2:
			heroposimg.sprite = posimgs [1];
			heropos.text = "后卫";
			break;
		case 3:
			heroposimg.sprite = posimgs [2];
			heropos.text = "中场";
			break;
		case 4:
			heroposimg.sprite = posimgs [3];
			heropos.text = "前锋";
			break;
		}

		this.heroimg.sprite = Globals.It.GetCardimg(hero.templateid);
		heropower.text = hero.heropower.ToString ();
	}

}
