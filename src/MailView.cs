/*
 * Builds the mail window. show rebuilds the grid with one Mail row per entry in the player's mail
 * list and clears the detail pane. showmail fills the detail pane for a chosen mail: it finds the
 * mail's row by tag and id, picks between the claim and delete buttons, and lays out reward icons.
 * The chosen mail is kept in mailselected, which deleteMail and lingquMailItem read to build their
 * requests, so showmail must be called with a mail before either button acts.
 */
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

	public void show()
	{
		List<MailJson> mailarr = new List<MailJson>();
		foreach(MailJson mail in Globals.It.MainPlayer.proMain.lMailsList)
		{
			mailarr.Add(mail);
		}
		foreach (Transform child in grid.transform) 
		{
			// Destroy takes effect at the end of the frame, so the children being removed do not
			// disturb this loop.
			Destroy (child.gameObject);
		}
		// Passing null empties the text and hides both buttons, so the detail pane is blank after
		// a rebuild.
		showmail (null);

		for(int i=0;i<mailarr.Count;i++)
		{
			GameObject mailObj = GameObject.Instantiate(mailtitle);
			Mail mail =mailObj.GetComponent<Mail>();
			mail.SetData(mailarr[i]);
			mailObj.transform.SetParent(grid.transform); 
			mailObj.transform.localScale=new Vector2(1,1);
		}
	}

	public void showmail(MailJson mailjson)
	{
		if (mailjson != null)
		{
			mailText.text=mailjson.content;
			// Rows are matched through the Mail tag, so the mailtitle prefab needs that tag for
			// any row to be found.
			GameObject[] mailObjs=GameObject.FindGameObjectsWithTag("Mail");

			foreach(GameObject obj in mailObjs)
			{

				Mail[] mails=obj.GetComponents<Mail>();
				foreach(Mail mail in mails)
				{
					if(mail.mId==mailjson.id)
					{
						// Default for a matched mail: delete shown, claim and line1 hidden, old
						// reward icons cleared. The reward branch below can reverse this.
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
							// Example: gold 500 with islingqu 0 shows claim, line1 and a gold
							// icon. With islingqu 1 the delete-only default stays.
							if(mailjson.islingqu==0)
							{
								btnlingqu.gameObject.SetActive(true);
								btndelete.gameObject.SetActive(false);
								line1.gameObject.SetActive(true);

								for(int i=0;i<mailjson.litemids.Count;i++)
								{
									GameObject iconObj = GameObject.Instantiate(rwdicon);
									RwdIcon icon =iconObj.GetComponent<RwdIcon>();
									icon.SetData(mailjson.litemids[i]);
									iconObj.transform.SetParent(rwdgrid.transform); 
									iconObj.transform.localScale=new Vector2(0.8f,0.8f);
								}

								if(mailjson.jjcgold>0)
								{
									GameObject iconObj = GameObject.Instantiate(rwdicon);
									RwdIcon icon =iconObj.GetComponent<RwdIcon>();
									icon.SetData(mailjson.jjcgold,2);
									iconObj.transform.SetParent(rwdgrid.transform); 
									iconObj.transform.localScale=new Vector2(0.8f,0.8f);
								}

								if(mailjson.gold>0)
								{
									GameObject iconObj = GameObject.Instantiate(rwdicon);
									RwdIcon icon =iconObj.GetComponent<RwdIcon>();
									icon.SetData(mailjson.gold,1);
									iconObj.transform.SetParent(rwdgrid.transform); 
									iconObj.transform.localScale=new Vector2(0.8f,0.8f);
								}
							}
						}
						// Reapplying the data refreshes the row, for example greying it once
						// isReaded is 1.
						mail.SetData(mailjson);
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
	public void deleteMail(){
		Data_DeleteMail reqInfo = new Data_DeleteMail ();
		reqInfo.characterId = Globals.It.MainPlayer.proMain.iCharacterId;
		reqInfo.setType = 0;
		reqInfo.mailId = mailselected.id;
		Globals.It.SendMsg (reqInfo, Const_ICommand.DeleteMail);
	}
	public void onClose(){
		Globals.It.DestoryMailView ();
	}
	public void lingquMailItem(){
		Data_LQMailItem reqInfo = new Data_LQMailItem ();
		reqInfo.characterId = Globals.It.MainPlayer.proMain.iCharacterId;
		reqInfo.mailId= mailselected.id;
		Globals.It.SendMsg (reqInfo, Const_ICommand.LQMailItem);
	}
}
