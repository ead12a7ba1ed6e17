/*
 * Shows the player's VIP type and remaining jixun count and sends the jixun request. It also plays
 * a slider fill before showing the gold that was earned.
 */
using UnityEngine;
using UnityEngine.UI;

public class JixunView : MonoBehaviour
{
    public Text viptype;
    public Text viptime;

    public Text jxgoldtext;
    public Slider slider;

    public GameObject got;

    /// <summary>
    /// Null until setJiXunGold stores the server value, and show keeps "got" hidden until then; the
    /// value must be a whole number because show passes it to Convert.ToInt64.
    /// </summary>
    private string jxgold;

    public void show()
    {
        if(jxgold != null)
        {
            got.SetActive(true);
            jxgoldtext.text = Globals.It.MainPlayer.proMain.changeunit(System.Convert.ToInt64(jxgold)); 
        }
        else
        {
            got.SetActive(false);
        }

        viptype.text = Globals.It.MainPlayer.proMain.iviptype.ToString();
        viptime.text = Globals.It.MainPlayer.proMain.ijxnum.ToString();
    }

    public void close()
    {
        Globals.It.DestoryJixunView();
    }

    public void Jixun()
    {
        // With an ijxnum of 0 or less a message is shown instead of sending a request.
        if (Globals.It.MainPlayer.proMain.ijxnum > 0)
        {
            got.SetActive(false);
            Globals.It.ShowWaiting();
            Data_JiXun data = new Data_JiXun();
            data.characterId = Globals.It.MainPlayer.proMain.iCharacterId;

            Globals.It.SendMsg<Data_JiXun>(data, Const_ICommand.JiXun);

        }
        else
        {
            Globals.It.ShowSuccess("您剩余的集训时间不足");
        }
    }
	public void setJiXunGold(Data_JiXun_R.Data data)
	{
		jxgold = data.jxgold;
		
	}

	public void scroll()
	{
		slider.value = 0f;
		// Adds 0.1 every 0.1 s, about one second in all. The loop stops only when the value reads
		// exactly 1, which the Slider's clamp to its maximum gives when maxValue is 1; show then
		// displays the gold.
		InvokeRepeating("scrollplus",0.0f,0.1f);

	}

	void scrollplus()
	{
		if(slider.value == 1f)
		{
			CancelInvoke("scrollplus");
			show();
		}
		else 
		{
			slider.value += 0.1f;
		}

	}
}
