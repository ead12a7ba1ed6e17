/*
 * Fills one chat row with sender name and content, styled by sender: id -1 gets vimgs[16] and
 * fixed background and text colours, the player's own id gets the vimgs entry at its viptype and a
 * blue background, and other senders keep the existing sprite and colours.
 */
using UnityEngine;
using UnityEngine.UI;

public class Chat : MonoBehaviour {
    public Text name;
    public Text msgtext;
    public Text showtext;
    public Image vimg;
    public Image bgimg;
    public Sprite[] vimgs;
    public void SetData(Data_ChatMsg_R msg)
    {
        if(msg.id==-1)//系统
        {
            vimg.sprite=vimgs[16];
            bgimg.color=new Color(138.0f/255.0f,22.0f/255.0f,236.0f/255.0f);
            showtext.color=new Color(0.0f/255.0f,255.0f/255.0f,96.0f/255.0f);
        }
        else if(msg.id==Globals.It.MainPlayer.proMain.iCharacterId)//自己
        {
            vimg.sprite=vimgs[msg.viptype];
            bgimg.color=new Color(15.0f/255.0f,147.0f/255.0f,230.0f/255.0f);
        }
        name.text=msg.fromName;
        msgtext.text=msg.content;
        
        showtext.text=msg.content;
    }
}
