using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class MailView : MonoBehaviour {
	public GridLayoutGroup grid;
	public HorizontalLayoutGroup rwdgrid;
	public GameObject mailtitle;
	public GameObject rwdicon;
	public Text mailText;
	private MailJson mailselected;
	public Image line1;
	public Button btnlingqu;
	public Button btndelete;

	/// <summary>
	/// Rebuilds the inbox from the player's mail list and clears the reading pane first.
	/// </summary>
	public void show()
	{
		List<MailJson> mailarr = new List<MailJson>();
		foreach(MailJson mail in Globals.It.MainPlayer.proMain.lMailsList)
		{
			mailarr.Add(mail);
		}
		// Destroy is deferred to the end of the frame, so new rows coexist with old ones until
		// then.
		foreach (Transform child in grid.transform) 
		{
			Destroy (child.gameObject);
		}
		showmail (null);

		for(int i=0;i<mailarr.Count;i++)
		{
			GameObject temp = GameObject.Instantiate(mailtitle) as GameObject;
			Mail tempJL =temp.GetComponent<Mail>();
			tempJL.SetData(mailarr[i]);
			temp.transform.SetParent(grid.transform); 
			temp.transform.localScale=new Vector2(1,1);
		}
	}

	/// <summary>
	/// Null clears the pane and hides both buttons; otherwise shows the mail and its unclaimed
	/// rewards.
	/// </summary>
	public void showmail(MailJson mailjson)
	{
		if (mailjson != null)
		{
			mailText.text=mailjson.content;
			GameObject[] objcollect=GameObject.FindGameObjectsWithTag("Mail");

			foreach(GameObject obj in objcollect)
			{
				Image thisimage=obj.GetComponent<Image>();

				// The selected mail is matched by id among tagged rows, so a row that is not
				// tagged "Mail" is never found.
				Mail[] collecttodo=obj.GetComponents<Mail>();
				foreach(Mail todo in collecttodo)
				{
					if(todo.mId==mailjson.id)
					{
						btnlingqu.gameObject.SetActive(false);
						btndelete.gameObject.SetActive(true);
						line1.gameObject.SetActive(false);
						mailselected=mailjson;
						foreach (Transform child in rwdgrid.transform) 
						{
							Destroy (child.gameObject);
						}
						// A mail counts as rewarded when it has an item entry, gold, or
						// jjcgold; only then can the claim button replace delete.
						if(mailjson.litemids.Count>0||mailjson.gold>0||mailjson.jjcgold>0)
						{
							if(mailjson.islingqu==0)
							{
								btnlingqu.gameObject.SetActive(true);
								btndelete.gameObject.SetActive(false);
								line1.gameObject.SetActive(true);

								for(int i=0;i<mailjson.litemids.Count;i++)
								{
									GameObject temp = GameObject.Instantiate(rwdicon) as GameObject;
									RwdIcon tempJL =temp.GetComponent<RwdIcon>();
									tempJL.SetData(mailjson.litemids[i]);
									temp.transform.SetParent(rwdgrid.transform); 
									temp.transform.localScale=new Vector2(0.8f,0.8f);
								}

								// Reward order in the strip is items, then jjcgold (type 2), then
								// gold (type 1).
								if(mailjson.jjcgold>0)
								{
									GameObject temp = GameObject.Instantiate(rwdicon) as GameObject;
									RwdIcon tempJL =temp.GetComponent<RwdIcon>();
									tempJL.SetData(mailjson.jjcgold,2);
									temp.transform.SetParent(rwdgrid.transform); 
									temp.transform.localScale=new Vector2(0.8f,0.8f);
								}

								if(mailjson.gold>0)
								{
									GameObject temp = GameObject.Instantiate(rwdicon) as GameObject;
									RwdIcon tempJL =temp.GetComponent<RwdIcon>();
									tempJL.SetData(mailjson.gold,1);
									temp.transform.SetParent(rwdgrid.transform); 
									temp.transform.localScale=new Vector2(0.8f,0.8f);
								}
							}
						}
						// Re-applies row data so a mail now flagged as read shows its greyed
						// style.
						todo.SetData(mailjson);
					}
				}
			}
		}
		else
		{
			mailText.text=string.Empty;
			btnlingqu.gameObject.SetActive(false);
			btndelete.gameObject.SetActive(false);
		}

	}
	/// <summary>
	/// Both actions act on mailselected, which is set only after showmail finds a matching row.
	/// </summary>
	public void deleteMail(){
		Data_DeleteMail stc = new Data_DeleteMail ();
		stc.characterId = Globals.It.MainPlayer.proMain.iCharacterId;
		stc.setType = 0;
		stc.mailId = mailselected.id;
		Globals.It.SendMsg (stc, Const_ICommand.DeleteMail);
	}
	public void onClose(){
		Globals.It.DestoryMailView ();
	}
	public void lingquMailItem(){
		Data_LQMailItem stc = new Data_LQMailItem ();
		stc.characterId = Globals.It.MainPlayer.proMain.iCharacterId;
		stc.mailId= mailselected.id;
		Globals.It.SendMsg (stc, Const_ICommand.LQMailItem);
	}
}
