/*
 * Shows tutorial pages, each an XML file under GuideConfig named "<GuideStep>-<page>" that holds a
 * speaker name, text, arrow placement and display flags. Start opens page 1 of the current step,
 * onNextClick moves through pages by counting stepB, and showGuide(name) jumps straight to a named
 * page. setGuide applies a parsed page to the panel, arrow and next button, and can ask Globals to
 * show a button.
 */
using UnityEngine;
using System.Xml;
using LitJson;
using UnityEngine.UI;

/// <summary>
/// One parsed guide page: shownextbtn and showarrow show their element when 1, and arrowfx picks
/// one of four arrow rotations.
/// </summary>
public class XmlData
{
    public string name { get; set; }
    public string content { get; set;}
    public string showbtn { get; set; }
    public int showarrow { get; set; }
    public int arrowfx { get; set; }
    public Vector3 vec { get; set; }
    public int shownextbtn { get; set; }
    public float scale { get; set; }
    public Vector3 panelvec { get; set; }

}

public class GuideView : MonoBehaviour
{
    public Button btnnext;
    public GameObject arrow;
    public GameObject panle;
	public GameObject namepanel;
    public Image headimg;
	public Image headbg;
    public Text textname;
    public Text textcontent;
    public Sprite mmimg;
    public InputField nameinput;

    /// <summary>
    /// Page number within the current guide step, starting at 1.
    /// </summary>
    public int stepB;
    void Start()
    {
        namepanel.SetActive(false);
        stepB = 1;
        showGuide();
        
    }
    public void showGuide()
    {
        // For example, GuideStep 5 with stepB 2 gives "5-2".
        string guidename = Globals.It.MainPlayer.proMain.GuideStep + "-" + stepB;
        RectTransform headRect = headimg.GetComponent<RectTransform>();



        // The head, text and button layout is reset on every call, so the mirrored layouts below
        // do not carry over to later pages.
        btnnext.transform.localPosition = new Vector3(180.8f, -65.6f, 0);
        textname.transform.localPosition = new Vector3(-67.6f, 22.4f, 0);
        textcontent.transform.localPosition = new Vector3(86.8f, -38.8f, 0);

        headbg.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f)); 
        headimg.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        headimg.transform.localPosition = new Vector3(-219.6f, 22.4f, 0);
        headRect.sizeDelta = new Vector2(215, 240);
        if (guidename == "5-1")
        {
            headimg.sprite = Globals.It.GetCardimg(1100107);

            // A 180° turn about Y mirrors the card image, and the head is made taller than the
            // default 240.
            headimg.transform.rotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
            headRect.sizeDelta = new Vector2(215, 340);

        }
        else if (guidename == "5-2")
        {
            headimg.sprite = Globals.It.GetCardimg(1500302);

            headimg.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
            headRect.sizeDelta = new Vector2(215, 340);
            // Page "5-2" also moves the head to the right and shifts the texts and button left,
            // giving a mirror of the default layout.
            headimg.transform.localPosition = new Vector3(260, 22, 0);
			headbg.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
     
            btnnext.transform.localPosition = new Vector3(80, -45.6f, 0);
            textname.transform.localPosition = new Vector3(160, 22.4f, 0);
            textcontent.transform.localPosition = new Vector3(-20, -38.8f, 0);

        
        }
        else
        {
            headimg.sprite = mmimg;
        }

        // Page "6-1" hides the dialogue panel.
        if (guidename == "6-1")
        {
            panle.SetActive(false);
        }
        else
        {
            panle.SetActive(true);
        }

        ReadXml("");
    }


	/// <summary>
	/// "0-0" hides the panel and arrow without loading a page. Any other name loads that page, and
	/// the four listed names show no panel; setGuide then decides the arrow from the page's
	/// showarrow.
	/// </summary>
	public void showGuide(string name)
	{
        if (name == "0-0")
        {
            panle.SetActive(false);
            arrow.SetActive(false);
        }
        else 
        {
            panle.SetActive(true);
            arrow.SetActive(true);
            if (name == "5-17" || name == "5-18"   ||   name == "7-3" ||  name == "9-5")
            {
                panle.SetActive(false);
            }
            
            ReadXml(name);
        }
		
	}

    public void onNextClick()
    {
        stepB++;
        // In guide step 6, only pages 10, 11 and 12 lead to the named pages "5-11", "5-13" and
        // "5-16", and page 10 calls RelationCD first; any other stepB only counts up.
        if (Globals.It.MainPlayer.proMain.GuideStep == 6)
        {

            if (stepB == 10)
			{
				Globals.It.RelationCD();
				showGuide("5-11");
				
			}
			else if (stepB == 11)
			{
				showGuide("5-13");
				
			}
			else if (stepB == 12)
			{
				showGuide("5-16");
			}




        }
        else
        {
            showGuide();
        }

    }

    //阅读刷新
    void ReadXml(string name)
    {
        // An empty name loads the page for the current GuideStep and stepB. Numeric attributes go
        // through Parse, so a missing one, which GetAttribute returns as "", throws a
        // FormatException.
        XmlData page = new XmlData();
        string xml = string.Empty;
        if (name != string.Empty)
        {
            xml = Resources.Load("GuideConfig/" + name).ToString();
        }
        else
        {
            xml = Resources.Load("GuideConfig/" + Globals.It.MainPlayer.proMain.GuideStep + "-" + stepB).ToString();
       
        }
     
        XmlDocument xmldoc = new XmlDocument();
        xmldoc.LoadXml(xml);//加载xml文件
        XmlNode xn = xmldoc.SelectSingleNode("datas");
        if (xn != null)
        {
            XmlNode td = xn.SelectSingleNode("data");
            XmlElement xet = (XmlElement)td;

            page.name = xet.GetAttribute("name");

            page.content = xet.GetAttribute("content");

            page.shownextbtn = System.Int32.Parse(xet.GetAttribute("shownextbtn"));
            page.showarrow = System.Int32.Parse(xet.GetAttribute("showarrow"));
            page.arrowfx = System.Int32.Parse(xet.GetAttribute("arrowfx"));
            page.vec = Globals.It.xmlreader.getVector3(xet);
            page.showbtn = xet.GetAttribute("showbtn");
            page.scale = System.Single.Parse(xet.GetAttribute("scale"));
            page.panelvec = Globals.It.xmlreader.getPanelVector3(xet);

           setGuide(page);
            
        }

    }
    //设置
    public void setGuide(XmlData xd)
    {

        // The button and arrow start hidden, and the page flags turn them back on.
        btnnext.gameObject.SetActive(false);
        arrow.SetActive(false);

        panle.transform.localScale = new Vector3(xd.scale, xd.scale, 1);
        panle.transform.localPosition = xd.panelvec;

        textname.text = xd.name;
        // '$' marks a line break: "A$B" becomes "A\nB\n", with every line ending in a newline.
        string[] lines = xd.content.Split('$');
        string text = string.Empty;
        foreach (string line in lines)
        {
            text = text + line + "\n";
        }
        textcontent.text = text;
        if (xd.shownextbtn == 1)
        {
            btnnext.gameObject.SetActive(true);
        }

        if(xd.showarrow == 1)
        {
            arrow.SetActive(true);
            arrow.transform.localPosition = xd.vec;

            // An arrowfx outside 0 to 3 leaves the arrow at its earlier rotation.
            switch (xd.arrowfx)
            {
                case 0: //左
                    arrow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
                    break;
                case 1: //下

                    arrow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                    break;
                case 2://右

                    arrow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
                    break;
                case 3://上
                    arrow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
                    break;
                default: break;

            }
        }

		// An empty showbtn means no button is shown.
		if (xd.showbtn != string.Empty)
		{
            Globals.It.showButton(xd.showbtn);
			
		}
		
    }
	
    public void shownamepanel()
    {
        namepanel.SetActive(true);
        namepanel.transform.localPosition = new Vector3(100, -48, 0);
    }
    public void changeNickname()
    {
        string nickname = nameinput.text.Trim();
        // After trimming, names shorter than 2 characters are rejected with warning 3 and nothing
        // is sent.
        if (string.IsNullOrEmpty(nickname) || nickname.Length < 2)
        {
            Globals.It.ShowWarn(3);
            return;
        }

        Globals.It.ShowWaitingImmediate();
        Data_ChangeNickname data = new Data_ChangeNickname();
        data.nickname = nameinput.text.Trim();

        Globals.It.SendMsg<Data_ChangeNickname>(data, Const_ICommand.ChangeNickname);


    }
	/// <summary>
	/// Sends the rename command with an empty nickname.
	/// </summary>
	public void Skip()
	{
		Globals.It.ShowWaitingImmediate();
        Data_ChangeNickname data = new Data_ChangeNickname();
        data.nickname = string.Empty;

        Globals.It.SendMsg<Data_ChangeNickname>(data, Const_ICommand.ChangeNickname);
	}
}
