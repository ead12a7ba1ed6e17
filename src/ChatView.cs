/*
 * Chat panel: show adds one Chat row to grid per message, close hides the panel by disabling its
 * Canvas instead of destroying it, and sendChatMsg validates the input and sends it on topic 1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class ChatView : MonoBehaviour {
    public InputField inputmsg;
    public GridLayoutGroup grid;
    public GameObject chatobj;
    public void show(Data_ChatMsg_R msg)
    {
        GameObject chat = Instantiate(chatobj);
        Chat newchat = chat.GetComponent<Chat>();
        newchat.SetData(msg);
        chat.transform.SetParent(grid.transform);
        chat.transform.localScale = new Vector2(1f,1f);
    }
    public void close()
    {
        Canvas c = this.gameObject.GetComponent<Canvas>();
        c.enabled = false;
    }
    public void sendChatMsg()
    {
        // Trimming comes before the checks, so whitespace-only input counts as empty and the
        // 40-character limit counts trimmed text.
        string content = inputmsg.text.Trim();
        if (string.IsNullOrEmpty(content))
        {
            Globals.It.ShowWarn("发言不能为空", null);
            return;
        }
        if (content.Length > 40)
        {
            Globals.It.ShowWarn("发言不能超过40个字", null);
            return;
        }
        // The field is cleared only after both checks pass, so rejected text stays editable.
        inputmsg.text = string.Empty;
        Data_SendChatMsg sendData = new Data_SendChatMsg();
        sendData.id = Globals.It.MainPlayer.proMain.iCharacterId;
        sendData.topic = 1;
        sendData.chatOjbect = Globals.It.MainPlayer.proMain.sRoleName;
        sendData.content = content;
        Globals.It.SendChatMsg<Data_SendChatMsg>(sendData, Const_ICommand.SendChatMsg);
    }
}
