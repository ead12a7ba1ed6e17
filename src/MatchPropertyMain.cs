/*
 * Holds match-time state for both sides: lineups, relation templates, each side's relation lists
 * and which of those relations are active. It also applies relation effects. The setters rebuild
 * lists from server reply data and clear the old contents first. checkRelation and checkopRelation
 * decide which relations are active. relationBonus and oprelationBonus call them and then scale
 * hero stats for template types 1 to 3, while cooperationheros and opcooperationheros roll for
 * type-0 relations to pick heroes who act together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MatchPropertyMain
{
	public string opname;
	//战斗队伍
	public List<HeroJson> lPvpHeroList = new List<HeroJson>();

	//我的队伍
	public HeroJson MyGK = new HeroJson();
	public List<HeroJson> lMyDFList = new List<HeroJson>();
	public List<HeroJson> lMyCFList = new List<HeroJson>();
	public List<HeroJson> lMyFWList = new List<HeroJson>();

	//Npc的队伍
	public HeroJson NpcGK = new HeroJson();
	public List<HeroJson> lNpcDFList = new List<HeroJson>();
	public List<HeroJson> lNpcCFList = new List<HeroJson>();
	public List<HeroJson> lNpcFWList = new List<HeroJson>();
	//上阵pvp队伍
	public HeroJson PvpGK = new HeroJson();
	public List<HeroJson> lPvpDFList = new List<HeroJson>();
	public List<HeroJson> lPvpCFList = new List<HeroJson>();
	public List<HeroJson> lPvpFWList = new List<HeroJson>();

	//主将
	public HeroJson fightleader = new HeroJson();
	public HeroJson opfightleader = new HeroJson();

	//羁绊模板列表
	public List<RelationTempJson> lRelationTempList= new List<RelationTempJson>();
	//我的战斗羁绊
	public List<MyRelationJson> lMyRelationList = new List<MyRelationJson> ();
	public List<MyRelationJson> lOpRelationList = new List<MyRelationJson> (); 
	//我已激活的羁绊
	public List<MyRelationJson> lactiverealtion= new List<MyRelationJson>();
	public List<MyRelationJson> lopactiverealtion=new List<MyRelationJson>();
	public MatchPropertyMain ()
	{
	}


	
	/// <summary>
	/// Replaces the template list; the bonus and cooperation methods look templates up here by id,
	/// so it must be filled before they run.
	/// </summary>
	public void SetRelationTempList(Data_GetRelationTempList_R.Data data)
	{
		lRelationTempList.Clear ();
		foreach(var r in data.relationtemplist)
		{
			RelationTempJson t = new RelationTempJson ();
			t.id = r.id;
			t.rname = r.rname;
			t.des=r.des;
			t.prob1=r.prob1;
			t.prob2=r.prob2;
			t.type=r.type;
			t.buffprob=r.buffprob;
			lRelationTempList.Add (t);
		}
	}

	/// <summary>
	/// c.tl fills both tili and nowtili, so each opponent hero starts with nowtili equal to tili.
	/// </summary>
	public void SetPvpHeroList(Data_GetPvpMatchInfo_R.Data data)
	{
		opname = data.opname;
		lPvpHeroList.Clear ();
		foreach (var c in data.opponentinfo) {
			HeroJson hero = new HeroJson ();
			hero.id = c.id;
			hero.templateid = c.templateid;
			hero.heroname = c.heroname;
			hero.stance = c.stance;
			hero.tili = c.tl;
			hero.bipin = c.bp;
			hero.pos = c.pos;
			hero.nowtili=c.tl;
			hero.rid = c.rid;
			hero.rtid = c.rtid;
			hero.rdata = c.rdata;
			lPvpHeroList.Add (hero);
		}
	}
	/// <summary>
	/// Rebuilds lMyRelationList, which checkRelation tests against the player's heroes.
	/// </summary>
	public void SetMyRelationList(Data_GetRelationTempList_R.Data data)
	{
		lMyRelationList.Clear ();
		foreach (var r in data.myrelationlist) {
			MyRelationJson tm = new MyRelationJson ();
			tm.id = r.id;
			tm.tid = r.tid;
			tm.heroids = r.heroids;
			tm.num = r.num;
			lMyRelationList.Add (tm);
		}

	}
	/// <summary>
	/// Rebuilds lOpRelationList, which checkopRelation tests against lPvpHeroList.
	/// </summary>
	public void SetOpRelationList(Data_GetPvpMatchInfo_R.Data data)
	{
		lOpRelationList.Clear ();
		foreach (var r in data.oprelationlist) {
			MyRelationJson tm = new MyRelationJson ();
			tm.id = r.id;
			tm.tid = r.tid;
			tm.heroids = r.heroids;
			tm.num = r.num;
			lOpRelationList.Add (tm);
		}
	}



	/// <summary>
	/// Rolls each active type-0 relation that includes mainhero. It reads lactiverealtion as the
	/// last relationBonus call left it. A hit adds a partner and then mainhero, and possibly a
	/// second partner. With no hit the result is just mainhero. Matching several relations can add
	/// mainhero more than once.
	/// </summary>
	public List<HeroJson> cooperationheros(HeroJson mainhero)
	{
		List<HeroJson> relationheros=new List<HeroJson>();
		foreach (var re in lactiverealtion) {
			List<HeroJson> heros=new List<HeroJson>();
			// Collects the relation's members from the player's hero list by id; an id with no
			// matching hero is skipped.
			foreach (var rh in re.heroids) {
				foreach (var h in Globals.It.MainPlayer.proMain.lHeroList) {
					if (rh == h.id) {
						heros.Add(h);
					}
				}
			}
			System.Random rand = new System.Random();  //系统随机数
			List<HeroJson> fheros=new List<HeroJson>();
			// rand.Next(Count) gives 0..Count-1, and 0 when the list is empty, so each partner
			// lands at a random earlier slot and the order is shuffled before fheros[0] and
			// fheros[1] are taken.
			foreach (var fh in heros) {
				if(fh.id!=mainhero.id)
				{
					fheros.Insert(rand.Next(fheros.Count),fh);
				}
			}
			foreach (var r in lRelationTempList) {
				if (re.tid==r.id&&r.type==0) {
					if(heros.Contains(mainhero))
					{
						heros.Remove(mainhero);
						int p1=r.prob1;
						int p2=r.prob2;
						// Unity's int Range excludes the upper bound, so prob is 1..99. With prob1
						// 30 and prob2 20, 1-30 adds one partner, 31-50 adds two (one in a two-hero
						// bond), and 51-99 adds none.
						int prob=UnityEngine.Random.Range(1,100);
						if(prob<=p1)
						{
							relationheros.Add(fheros[0]);relationheros.Add(mainhero);
						}
						else if(prob>p1&&prob<=p1+p2)
						{
							relationheros.Add(fheros[0]);relationheros.Add(mainhero);if(fheros.Count>1)relationheros.Add(fheros[1]);
						}
					}
				}
			}
		}
		// Fallback so callers always get at least the main hero.
		if(relationheros.Count==0)
		{
			relationheros.Add(mainhero);
		}
		return relationheros;
	}

	/// <summary>
	/// Same roll as cooperationheros for the opponent, but it first refreshes the opponent's active
	/// relations and finds members in lPvpHeroList.
	/// </summary>
	public List<HeroJson> opcooperationheros(HeroJson mainhero)
	{
		checkopRelation ();
		List<HeroJson> relationheros=new List<HeroJson>();
		foreach (var re in lopactiverealtion) {
			List<HeroJson> heros=new List<HeroJson>();
			foreach (var rh in re.heroids) {
				foreach (var h in Globals.It.MainPlayer.matchMain.lPvpHeroList) {
					if (rh == h.id) {
						heros.Add(h);
					}
				}
			}
			System.Random rand = new System.Random();  //系统随机数
			List<HeroJson> fheros=new List<HeroJson>();
			foreach (var fh in heros) {
				if(fh.id!=mainhero.id)
				{
					fheros.Insert(rand.Next(fheros.Count),fh);
				}
			}
			foreach (var r in lRelationTempList) {
				if (re.tid==r.id&&r.type==0) {
					if(heros.Contains(mainhero))
					{
						heros.Remove(mainhero);
						int p1=r.prob1;
						int p2=r.prob2;
						int prob=UnityEngine.Random.Range(1,100);
						if(prob<=p1)
						{
							relationheros.Add(fheros[0]);relationheros.Add(mainhero);
						}
						else if(prob>p1&&prob<=p1+p2)
						{
							relationheros.Add(fheros[0]);relationheros.Add(mainhero);if(fheros.Count>1)relationheros.Add(fheros[1]);
						}
					}
				}
			}
		}
		if(relationheros.Count==0)
		{
			relationheros.Add(mainhero);
		}
		return relationheros;
	}



	/// <summary>
	/// Refreshes the player's active relations and then scales member stats by re.num percent: type
	/// 1 changes bipin, type 2 changes tili and nowtili, and type 3 changes all three. Stats change
	/// in place, so each further call compounds, and a hero in two matching relations gets both
	/// boosts.
	/// </summary>
	public void relationBonus()
	{
		checkRelation ();
		foreach (var re in lactiverealtion) {
			List<HeroJson> heros=new List<HeroJson>();
			foreach (var rh in re.heroids) {
				foreach (var h in Globals.It.MainPlayer.proMain.lHeroList) {
					if (rh == h.id) {
						heros.Add(h);
					}
				}
			}
			foreach (var r in lRelationTempList) {
				if (re.tid==r.id) {
					// As a double, num/100 keeps its fraction; Convert.ToInt32 then rounds to
					// nearest. With bipin 200 and num 15 the result is 230, and 101*1.15=116.15
					// becomes 116.
					double num=Convert.ToDouble(re.num);
					switch (r.type) {
					case 1:
						foreach(var h in heros)
						{
							h.bipin=Convert.ToInt32(h.bipin*(1+num/100));
						}
						break;
					case 2:
						foreach(var h in heros)
						{
							h.tili=Convert.ToInt32(h.tili*(1+num/100));
							h.nowtili=Convert.ToInt32(h.nowtili*(1+num/100));
						}
						break;
					case 3:
						foreach(var h in heros)
						{
							h.bipin=Convert.ToInt32(h.bipin*(1+num/100));
							h.tili=Convert.ToInt32(h.tili*(1+num/100));
							h.nowtili=Convert.ToInt32(h.nowtili*(1+num/100));
						}
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Opponent counterpart of relationBonus: the same scaling is applied to matching heroes in
	/// lPvpHeroList after the opponent's active relations are refreshed.
	/// </summary>
	public void oprelationBonus()
	{
		checkopRelation ();
		foreach (var re in lopactiverealtion) {
			List<HeroJson> heros=new List<HeroJson>();
			foreach (var rh in re.heroids) {
				foreach (var h in Globals.It.MainPlayer.matchMain.lPvpHeroList) {
					if (rh == h.id) {
						heros.Add(h);
					}
				}
			}
			foreach (var r in lRelationTempList) {
				if (re.tid==r.id) {
					double num=Convert.ToDouble(re.num);
					switch (r.type) {
					case 1:
						foreach(var h in heros)
						{
							h.bipin=Convert.ToInt32(h.bipin*(1+num/100));
						}
						break;
					case 2:
						foreach(var h in heros)
						{
							h.tili=Convert.ToInt32(h.tili*(1+num/100));
							h.nowtili=Convert.ToInt32(h.nowtili*(1+num/100));
						}
						break;
					case 3:
						foreach(var h in heros)
						{
							h.bipin=Convert.ToInt32(h.bipin*(1+num/100));
							h.tili=Convert.ToInt32(h.tili*(1+num/100));
							h.nowtili=Convert.ToInt32(h.nowtili*(1+num/100));
						}
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// An opponent relation is active when the number of lPvpHeroList heroes whose id appears in
	/// heroids equals heroids.Length.
	/// </summary>
	void checkopRelation()
	{
		lopactiverealtion.Clear ();
		foreach (var rc in Globals.It.MainPlayer.matchMain.lOpRelationList) {
			int matchcount = 0;
			foreach (var ri in rc.heroids) {
				foreach (var h in Globals.It.MainPlayer.matchMain.lPvpHeroList) {
					if (h.id == ri) {
						matchcount++;
					}
				}
			}
			if (matchcount== rc.heroids.Length) {
				lopactiverealtion.Add (rc);
			}
		}
	}

	/// <summary>
	/// Only heroes whose stance is not "z" count. A relation with heroids {3,7} reaches 2 and is
	/// active when both heroes qualify; if hero 7 has stance "z" the count is 1 and the relation is
	/// skipped.
	/// </summary>
	void checkRelation()
	{
		lactiverealtion.Clear ();
		List<HeroJson> heros=new List<HeroJson>();
		foreach (var h in Globals.It.MainPlayer.proMain.lHeroList) {
			if(h.stance!="z")
			{
				heros.Add(h);
			}
		}

		foreach (var rc in Globals.It.MainPlayer.matchMain.lMyRelationList) {
			int matchcount = 0;
			foreach (var ri in rc.heroids) {
				foreach (var h in heros) {
					if (h.id == ri) {
						matchcount++;
					}
				}
			}
			if (matchcount== rc.heroids.Length) {
				lactiverealtion.Add (rc);
			}
		}
	}
}
