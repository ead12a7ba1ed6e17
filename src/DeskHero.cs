/*
 * Shows one lineup slot. Init fixes the slot's position from a stance code, SetData then fills or
 * empties the player in it, and changeRelationstatus picks the relation image. The record and ids
 * stay on the component so drag code can read and swap them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DeskHero : MonoBehaviour 
{	
	/*此脚本是阵容中的球员显示
	 * pos属性：pos 为球员位置1.门将，2.后卫，3.中场，4.前锋
	 * hid ：球员ID；rid：关系表ID；rtid:关系表模板ID；
	 * 
	 * Init(string stance):初始化球员默认图片和数据
	 * heroname:球星姓名；heropower:身价；heropos:球员位置
	 * rimg:关系表现实
	 * 
	 * 显示数据函数：SetData（HeroJson hero）
	 * */
	public Text heroname,heropower,heropos;
	public Image heroposimg;
	public Image rimg;
	public Sprite[] posimgs;
	public int hid;
	public int rid;
	public int rtid;
	public HeroJson herojson;
	public int pos;
	public string hstance;
	public int hpower;

	public bool isrelationopen;
	public void Init(string stance)
	{
		rimg.enabled = false;
		// Only the first character counts: a, b, c and d set pos 1 to 4. Other letters leave pos
		// and the icon unchanged, and an empty stance throws.
		string stancestr = stance.Substring (0, 1);
		switch (stancestr) {
		case "a":
			heroposimg.sprite = posimgs [0];
			heropos.text = "门将";
			pos = 1;
			break;
		case "b":
			heroposimg.sprite = posimgs [1];
			heropos.text = "后卫";
			pos = 2;
			break;
		case "c":
			heroposimg.sprite = posimgs [2];
			heropos.text = "中场";
			pos = 3;
			break;
		case "d":
			heroposimg.sprite = posimgs [3];
			heropos.text = "前锋";
			pos = 4; 
			break;
		}

	}
	public void SetData(HeroJson hero)
	{
		if (hero != null) {
			herojson = hero;
			hid = hero.id;
			rid = hero.rid;
			rtid = hero.rtid;
			hpower = hero.heropower;
			heroname.text = hero.heroname;

			heropower.text = hero.heropower.ToString();
			if (hero.rid > 0)
			{
				rimg.enabled = true;
			} else {
				rimg.enabled = false;
			}



		} else {
			// A null hero empties the slot: record, id, value and texts are cleared and the
			// relation image is hidden. pos is kept, so the slot still takes players of its
			// position.
			herojson = null;
			hid = 0;
			hpower = 0;

			heroname.text = string.Empty;
			heropower.text = string.Empty;
			rimg.enabled = false;

		}

	}

	public void changeRelationstatus()
	{
		// The rtid stored by the last SetData chooses the image; isrelationopen only decides
		// between the on and off version.
		if (isrelationopen) {
			rimg.sprite = Globals.It.GetRonimg(rtid);
		} else {
			rimg.sprite = Globals.It.GetRoffimg(rtid);
		}
	}

}
