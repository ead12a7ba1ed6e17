/*
 * Shows one row of the mail list. SetData fills the title and a year-month-day date from the
 * mail's send time, and greys the row once the mail is read. onClick sends a read request for the
 * stored mail id.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Mail : MonoBehaviour {
	public Text mailtitleText;
	public Text datetext;
	public int mId;
	public Sprite readed;
	public Image mailbg;

	public void SetData(MailJson mail)
	{
		mId=mail.id;

		DateTime sendTime=Convert.ToDateTime(mail.sendTime);
		string stime=sendTime.Year.ToString()+"-"+sendTime.Month.ToString()+"-"+sendTime.Day.ToString();
		mailtitleText.text=mail.title;
		datetext.text=stime;

		// An unread mail leaves the colours and sprite untouched.
		if(mail.isReaded==1)
		{
			mailtitleText.color=Color.gray;
			datetext.color=Color.gray;
			mailbg.sprite=readed;
		}
	}


	public void onClick()
	{
		Data_ReadMail reqInfo = new Data_ReadMail();
		reqInfo.characterId = Globals.It.MainPlayer.proMain.iCharacterId;
		reqInfo.mailId = mId;
		Globals.It.SendMsg (reqInfo, Const_ICommand.ReadMail);
	}
}
