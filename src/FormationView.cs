/*
 * Lets the player place eleven heroes from their roster onto the positions of a formation and save
 * that layout to the server. show clears the old scene objects and reads the formation's stance
 * names and positions from a Config XML into stances and deskPos. It then builds one desk slot per
 * stance from heroes whose stance is not "z", and a bench of the remaining heroes shown eight per
 * page. Desk slots are found again by the "DeskHero" tag in several methods, and CheckFormation
 * compares them with the ids loaded into deskherolist to enable saving and to fill herolist, which
 * SaveFormation sends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Xml;
using LitJson;


public class FormationView : MonoBehaviour
{


	public GridLayoutGroup benchherogrid;
	public GameObject desk;
	public GameObject benchheroinfo;
	public DeskHero deskinfo;


	public Button btnsave;
	public Button btnback;
	public Button btnrelation;
	public Text powerText;
	public int power;

	public Text fnameText;
	public Text unlockText;
	public Text introText;
	public int fid;
	public Image lockimg;
	public Image hand;

	/// <summary>
	/// Filled by ReadXml in child order, and desk slot i uses stances[i] and deskPos[i]; entries
	/// the XML does not supply keep the values of the formation read before.
	/// </summary>
	private Vector3[] deskPos = new Vector3[11];
	private string[] stances = new string[11];

	/// <summary>
	/// deskherosjson holds every roster hero with a stance other than "z", placedherosjson the ones
	/// whose stance matched a slot, and benchherosjson the "z" heroes followed by the unmatched
	/// ones, in page order.
	/// </summary>
	private List<HeroJson> deskherosjson = new List<HeroJson>();
	private List<HeroJson> benchherosjson = new List<HeroJson>();
	private List<HeroJson> placedherosjson = new List<HeroJson>();

	/// <summary>
	/// Hero id loaded into each slot, 0 when the slot is empty, with the same index as the slot.
	/// </summary>
	private List<int> deskherolist = new List<int>();
	private List<Formationjson> herolist = new List<Formationjson>();

	/// <summary>
	/// nowpage counts from 1 and order is the index in benchherosjson of the first hero on the
	/// shown page; the two move together in steps of 8.
	/// </summary>
	private int nowpage = 1;
	private int order = 0;
	public void show()
	{
		initformation();
		// Saving starts disabled until CheckFormation, btnNext or btnPre turn it on.
		btnsave.interactable = false;
		// A fid below 1, such as an unset 0, falls back to the player's current formation.
		if (fid < 1)
		{
			fid = Globals.It.MainPlayer.proMain.ifid;
		}


		// A formation above imaxfid is locked: only its text, stances and positions are read, no
		// heroes are placed and the power text is hidden.
		if (fid > Globals.It.MainPlayer.proMain.imaxfid)
		{
			lockimg.enabled = true;
			powerText.enabled = false;
			ReadXml("formation" + fid);
		}
		else
		{
			lockimg.enabled = false;
			powerText.enabled = true;
			power = Globals.It.MainPlayer.proMain.iPower;
			ReadXml("formation" + fid);
			// ReadXml must run first because the slots are built from stances and deskPos, and the
			// bench comes after the desk because it takes the desk heroes that were not placed.
			initdeskhero();
			initbenchhero();

		

			// Power is summed from the slots that were just created.
			calPower();
		}






	}

	public void onClose()
	{
		Globals.It.DestoryFormationView();
		Globals.It.ReshowMainView();

		// Guide steps 4 and 6 move on through setStepB when the view closes.
		if (Globals.It.MainPlayer.proMain.GuideStep == 4 || Globals.It.MainPlayer.proMain.GuideStep == 6)
		{
			Globals.It.setStepB();
		}

	}

	/// <summary>
	/// DestroyImmediate removes the desk objects at once, so later tag searches in the same call no
	/// longer find them; bench children use Destroy, which only takes effect at the end of the
	/// frame.
	/// </summary>
	private void initformation()
	{
		placedherosjson.Clear();
		deskherosjson.Clear();
		deskherolist.Clear();
		benchherosjson.Clear();
		GameObject[] deskdraggers = GameObject.FindGameObjectsWithTag("DeskHero");
		foreach (GameObject deskdragger in deskdraggers)
		{
			DestroyImmediate(deskdragger);
		}


		foreach (Transform c in benchherogrid.transform)
		{
			Destroy(c.gameObject);
		}
	}



	private void initdeskhero()
	{
		hand.gameObject.SetActive(false);
		DeskHero[] desks = new DeskHero[11];

		foreach (HeroJson hero in Globals.It.MainPlayer.proMain.lHeroList)
		{

			if (hero.stance != "z")
			{
				deskherosjson.Add(hero);
			}
		}

		// Sorting order 3 is the normal layer for every slot.
		for (int i = 0; i < 11; i++)
		{
			desks[i] = Instantiate(deskinfo);
			desks[i].transform.SetParent(desk.transform);
			desks[i].Init(stances[i]);
			desks[i].transform.localScale = new Vector2(1, 1);

			Canvas dcanvas = desks[i].GetComponent<Canvas>();
			dcanvas.sortingOrder = 3;

			// During guide step 3 the slot with stance "c4" is raised to layer 16 and the hand
			// pointer is shown.
			if (stances[i] == "c4" && Globals.It.MainPlayer.proMain.GuideStep == 3)
			{
				dcanvas.sortingOrder = 16;
				hand.gameObject.SetActive(true);

			}


			// Every case passes i itself, so this is setHerodata(desks[i], i) for i from 0 to 10.
			switch (i)
			{
				case 0:
					setHerodata(desks[i], 0);
					break;
				case 1:
					setHerodata(desks[i], 1);
					break;
				case 2:
					setHerodata(desks[i], 2);
					break;
				case 3:
					setHerodata(desks[i], 3);
					break;
				case 4:
					setHerodata(desks[i], 4);
					break;
				case 5:
					setHerodata(desks[i], 5);
					break;
				case 6:
					setHerodata(desks[i], 6);
					break;
				case 7:
					setHerodata(desks[i], 7);
					break;
				case 8:
					setHerodata(desks[i], 8);
					break;
				case 9:
					setHerodata(desks[i], 9);
					break;
				case 10:
					setHerodata(desks[i], 10);
					break;
				default:
					break;
			}

		}

		checkRelation();



	}

	/// <summary>
	/// Appends a 0 for this slot and then overwrites it with the matched id, so calls must come in
	/// slot order 0, 1, 2 and so on for index i to exist. If two heroes share the stance, the last
	/// one sets the slot data and id, but both go into placedherosjson.
	/// </summary>
	private void setHerodata(DeskHero hero, int i)
	{

		deskherolist.Add(0);
		hero.hstance = stances[i];
		hero.transform.localPosition = deskPos[i];
		// A placed hero whose stance is not among this formation's stances is left out of
		// placedherosjson and goes back to the bench.
		foreach (HeroJson deskherojson in deskherosjson)
		{
			if (deskherojson.stance == stances[i])
			{
				hero.SetData(deskherojson);
				deskherolist[i] = deskherojson.id;
				placedherosjson.Add(deskherojson);
			}
		}


	}






	/// <summary>
	/// As an example, with 5 bench heroes the first page shows all 5, and with 12 it shows the
	/// first 8.
	/// </summary>
	private void initbenchhero()
	{
		foreach (HeroJson hero in Globals.It.MainPlayer.proMain.lHeroList)
		{
			if (hero.stance == "z")
			{
				benchherosjson.Add(hero);
			}
		}
		//当前阵法与已有阵法对比
		foreach(HeroJson herotemp in deskherosjson)
		{
			if(!placedherosjson.Contains(herotemp))
			{
				benchherosjson.Add(herotemp);
			}
		}

		int count = 8;
		if (benchherosjson.Count < 8)
		{
			count = benchherosjson.Count;
		}
		nowpage = 1;
		order = 0;
		createBenchHero(count,0);
	}

	/// <summary>
	/// A null tjson removes djson from the bench; otherwise every entry with djson's id is replaced
	/// by tjson. The current page is then rebuilt from order: with 20 heroes and order 16 it shows
	/// 4, and if the list has shrunk to 16 it shows none.
	/// </summary>
	public void ResetBenchherolist(HeroJson tjson,HeroJson djson)
	{
		if(tjson == null)
		{
			 benchherosjson.Remove(djson);
		}
		else 
		{
			for(int i=0;i < benchherosjson.Count;i++)
			{
				if(benchherosjson[i].id == djson.id)
				{
					benchherosjson[i] = tjson;
				}
			}
		}
		int num = benchherosjson.Count - order;
		if (num > 8)
		{
			num = 8;
		}
		createBenchHero(num,order);
	}

	/// <summary>
	/// Pages before the current one are always full, so 8 heroes are shown.
	/// </summary>
	public void PrePage()
	{
		if(nowpage > 1)
		{
			order = order - 8;
			nowpage --;
			createBenchHero(8, order);
		}


	}

	/// <summary>
	/// pagenum rounds up: 20 heroes give 2 full pages plus a remainder of 4, so 3 pages. Going to
	/// page 2 shows 8 heroes from index 8, and going to page 3 shows the last 4 from index 16. With
	/// 16 heroes the remainder is 0, and the last page shows 8.
	/// </summary>
	public void NextPage()
	{
		int pagenum = benchherosjson.Count / 8;
		int shenyunum = benchherosjson.Count % 8;
		if (shenyunum != 0)
		{
			pagenum = pagenum + 1;
		}
		if(nowpage < pagenum)
		{
			order = order + 8;
			nowpage ++;
			if (nowpage < pagenum || shenyunum == 0)
			{
				shenyunum = 8;
			}
			createBenchHero(shenyunum, order);
		}
	}

	/// <summary>
	/// Shows benchherosjson from noworder up to noworder+num-1, so that range must lie inside the
	/// list; a num of 0 or less shows nothing.
	/// </summary>
	private void createBenchHero(int num, int noworder)
	{
		 foreach (Transform c in benchherogrid.transform)
		 {
		 	Destroy(c.gameObject);
		 }
		 for (int i = noworder; i < (noworder + num); i++)
		 {
		 	GameObject obj = Instantiate(benchheroinfo);
		 	BenchHero hero = obj.GetComponent<BenchHero>();
		 	hero.SetData(benchherosjson[i]);
		 	obj.transform.SetParent(benchherogrid.transform);
		 	obj.transform.localScale = new Vector2(1, 1);

		 	Canvas dcanvas = obj.GetComponent<Canvas>();
		 	dcanvas.sortingOrder = 3;

		 	// In guide step 3 the bench hero at index 0, which is only on page 1, is raised to
		 	// layer 17, above the "c4" slot at 16.
		 	if (Globals.It.MainPlayer.proMain.GuideStep == 3 && i == 0)
		 	{
		 		dcanvas.sortingOrder = 17;
		 	}
		}
	}


	/// <summary>
	/// Reads the text asset Resources/Config/&lt;name&gt;. Only the first "data" element is used.
	/// The children of "stances" and "deskpos" fill the arrays in document order, and more than 11
	/// children run past the arrays and throw. Without a "datas" root nothing is changed.
	/// </summary>
	private void ReadXml(string name)
	{

		string xml = Resources.Load("Config/" + name).ToString();
		XmlDocument xmldoc = new XmlDocument();
		xmldoc.LoadXml(xml);//加载xml文件
		XmlNode xn = xmldoc.SelectSingleNode("datas");
		if (xn != null)
		{
			XmlNode td = xn.SelectSingleNode("data");
			XmlElement xet = (XmlElement)td;

			int formationid = System.Int32.Parse(xet.GetAttribute("fid"));
			string fname = xet.GetAttribute("name");
			string unlock = xet.GetAttribute("unlock");
			string intro = xet.GetAttribute("intro");
			InitFormationinfo(formationid, fname, unlock, intro);



			XmlNode sd = xn.SelectSingleNode("stances");
			XmlNodeList sdl = sd.ChildNodes;
			int j = 0;
			foreach (XmlNode sdd in sdl)
			{
				XmlElement sde = (XmlElement)sdd;

				string stance = sde.GetAttribute("stance");

				stances[j] = stance;
				j++;
			}


			XmlNode dskp = xn.SelectSingleNode("deskpos");
			XmlNodeList dskps = dskp.ChildNodes;
			int i = 0;
			foreach (XmlNode dskpp in dskps)
			{
				XmlElement xe = (XmlElement)dskpp;

				Vector3 pos = Globals.It.xmlreader.getVector3(xe);

				deskPos[i] = pos;
				i++;
			}
		}
	}


	/// <summary>
	/// objs must hold at least 11 slot objects in the same order as deskherolist, because they are
	/// compared position by position.
	/// </summary>
	public void CheckFormation(GameObject[] objs)
	{

		calPower();

		herolist.Clear();
		// Any slot whose id differs from the one loaded enables saving, and moving every hero back
		// to its loaded slot disables it again.
		bool isdiff = false;
		for (int i = 0; i < 11; i++)
		{
			DeskHero hero = objs[i].GetComponent<DeskHero>();
			Formationjson json = new Formationjson();
			json.id = hero.hid;

			json.stance = hero.hstance;
			herolist.Add(json);
			if (deskherolist[i] != hero.hid)
			{

				isdiff = true;
			}
		}

		if (isdiff)
		{
			btnsave.interactable = true;
			// In guide step 3 the first change hides the hand, shows the next guide page and puts
			// every desk and bench item back on layer 3.
			if (Globals.It.MainPlayer.proMain.GuideStep == 3 )
			{
				hand.gameObject.SetActive(false);
				Globals.It.showGuid();
				GameObject[] deskdraggers = GameObject.FindGameObjectsWithTag("DeskHero");
				foreach(GameObject deskdragger in deskdraggers)
				{
					Canvas dcanvas = deskdragger.GetComponent<Canvas>();
					dcanvas.sortingOrder = 3;
				}
				foreach (Transform c in benchherogrid.transform)
				{
				 	Canvas dcanvas = c.gameObject.GetComponent<Canvas>();
					dcanvas.sortingOrder = 3;
				}
			}
		}
		else
		{
			btnsave.interactable = false;
		}
		checkRelation();

	}

	/// <summary>
	/// The request goes out only if every tagged slot holds a hero (hid not 0); it sends herolist
	/// as last built by CheckFormation or reinitherolist. The guide branch below runs whether or
	/// not the request was sent.
	/// </summary>
	public void SaveFormation()
	{
		bool cansend = true;
		GameObject[] deskdraggers = GameObject.FindGameObjectsWithTag("DeskHero");
		foreach (GameObject deskdragger in deskdraggers)
		{

			DeskHero hero = deskdragger.GetComponent<DeskHero>();

			if(hero.hid == 0)
			{
				cansend = false;

			}
		}
		if (cansend)
		{
			Globals.It.ShowWaiting();
			Data_Formation data = new Data_Formation();
			data.characterId = Globals.It.MainPlayer.proMain.iCharacterId;
			data.herolist = herolist;
			data.fid = fid;
			Globals.It.SendMsg<Data_Formation>(data, Const_ICommand.SaveFormation);
		}
		else
		{
			Globals.It.ShowWarn("上场球员不足11人");
		}
		// Before guide step 10 the save button goes back to layer 3 and guide page "3-4" is shown.
		if (Globals.It.MainPlayer.proMain.GuideStep < 10)
		{
			showsave(0);
			Globals.It.showGuid("3-4");
		}
	}

	private void InitFormationinfo(int formationid, string fname, string unlock, string intro)
	{
		fnameText.text = fname;
		unlockText.text = unlock;
		introText.text = intro;
	}

	/// <summary>
	/// Formation ids go from 1 to 20. Because show disables saving, saving is turned back on for
	/// unlocked formations so the new layout can be saved without moving a hero, and herolist is
	/// rebuilt from the new slots.
	/// </summary>
	public void btnNext()
	{
		if (fid < 20)
		{
			fid = fid + 1;
			show();
			if (fid <=Globals.It.MainPlayer.proMain.imaxfid)
			{
				btnsave.interactable = true;
			}
			reinitherolist();
		}

	}

	public void btnPre()
	{
		if (fid > 1)
		{
			fid = fid - 1;
			show();
			if (fid <= Globals.It.MainPlayer.proMain.imaxfid)
			{
				btnsave.interactable = true;
			}
			reinitherolist();
		}
	}

	/// <summary>
	/// Entries follow the order the tag search returns, and each one carries its own stance. For a
	/// locked formation there are no slots, so herolist stays empty.
	/// </summary>
	private void reinitherolist()
	{
		herolist.Clear();
		GameObject[] deskdraggers = GameObject.FindGameObjectsWithTag("DeskHero");
		if (deskdraggers.Length > 0)
		{
			for (int i = 0; i < 11; i++)
			{
				DeskHero hero = deskdraggers[i].GetComponent<DeskHero>();
				Formationjson json = new Formationjson();
				json.id = hero.hid;
				json.stance = hero.hstance;
				herolist.Add(json);

			}
		}
	}

	/// <summary>
	/// Sums hpower over every tagged slot and writes the total to powerText; the power field is
	/// left unchanged.
	/// </summary>
	public void calPower()
	{
		int totalpower = 0;
		GameObject[] deskdraggers = GameObject.FindGameObjectsWithTag("DeskHero");
		foreach (GameObject deskdragger in deskdraggers)
		{

			DeskHero hero = deskdragger.GetComponent<DeskHero>();
		
			totalpower = totalpower + hero.hpower;
		}

		powerText.text = "球队实力 " + totalpower;
	}

	/// <summary>
	/// Puts the relation button back on layer 3 and asks the server for relation data.
	/// </summary>
	public void onRelationCilck()
	{
		showrelation(0);
		Globals.It.ShowWaiting();
		Data_GetRelationStudy data = new Data_GetRelationStudy();
		data.characterId = Globals.It.MainPlayer.proMain.iCharacterId;
		Globals.It.SendMsg<Data_GetRelationStudy>(data, Const_ICommand.GetRelationStudy);
		
	}

	/// <summary>
	/// For each relation, counts how many of its hero ids are in desk slots. If all of them are
	/// there, those heroes are marked open; otherwise the ones present are marked closed. For
	/// example, ids a, b and c with only a and b placed give n=2, so a and b are closed. A hero in
	/// several relations keeps the status set by the last one.
	/// </summary>
	public void checkRelation()
	{

		
		GameObject[] deskdraggers = GameObject.FindGameObjectsWithTag("DeskHero");
		foreach (MyRelationJson myr in Globals.It.MainPlayer.matchMain.lMyRelationList)
		{
			int n = 0;
			List<DeskHero> relationheros = new List<DeskHero>();
			foreach (int heroid in myr.heroids)
			{
				foreach (GameObject deskdragger in deskdraggers)
				{

					DeskHero hero = deskdragger.GetComponent<DeskHero>();
					if (hero.hid == heroid)
					{
						n++;
						relationheros.Add(hero);
					}
				}
			}
			if (n == myr.heroids.Length)
			{
				foreach (DeskHero relationhero in relationheros)
				{
					relationhero.isrelationopen = true;
					relationhero.changeRelationstatus();
				}
			}
			else
			{
				foreach (DeskHero relationhero in relationheros)
				{
					relationhero.isrelationopen = false;
					relationhero.changeRelationstatus();
				}
			}
		}
	}

	/// <summary>
	/// A value of 1 raises the save button to layer 16 and any other value sets it to 3; showback
	/// and showrelation do the same for their buttons.
	/// </summary>
	public void showsave(int isshow)
	{
		Canvas btncanvas = btnsave.gameObject.GetComponent<Canvas>();
		btncanvas.sortingOrder = 3;
		if (isshow == 1)
		{
			btncanvas.sortingOrder = 16;
		}
	}

	public void showback(int isshow)
	{

		Canvas btncanvas = btnback.GetComponent<Canvas>();
		btncanvas.sortingOrder = 3;
		if(isshow == 1)
		{
			btncanvas.sortingOrder = 16;
		}
	}

	public void showrelation(int isshow)
	{
		Canvas rcanvas = btnrelation.gameObject.GetComponent<Canvas>();
		rcanvas.sortingOrder = 3;
		if (isshow == 1)
		{
			rcanvas.sortingOrder = 16;
		}
	}



}
