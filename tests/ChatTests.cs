/*
 * Checks chat from both ends: the client's ChatView, and a second raw TCP client that acts as
 * another player on the chat port. Other connects, optionally logs in with 99001, sends framed
 * JSON and polls for replies by command. PanelOpen and Row read the client scene. Tests cover
 * login on entering, own and pushed rows, input limits, and server-side renames, private routing
 * and refusals.
 */
using System.Linq;
using System.Text;
using System.Threading;
using EngineHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChatTests : GameTest
{
    /// <summary>Another player's chat connection, straight on the chat port.</summary>
    class Other
    {
        readonly XTcpClient c = new XTcpClient();

        /// <summary>
        /// Waits up to 5 s for the connection. An id of 0 skips the chat login, leaving the
        /// connection anonymous for the refusal test.
        /// </summary>
        public Other(int id)
        {
            c.Connect("127.0.0.1", 11010);
            Assert.True(SpinWait.SpinUntil(() => c.Connected, 5000));
            if (id != 0)
            {
                Send(99001, "{\"id\":" + id + ",\"placeId\":1000}");
                Assert.Contains("\"result\":true", Next(99001));
            }
        }

        public void Send(int cmd, string json)
        {
            c.Send(MessageParse.Parse(0, cmd, json));
        }

        /// <summary>
        /// Polls up to 500 times and sleeps 10 ms only when nothing arrived. Messages for other
        /// commands are consumed and dropped, and null is returned when the loop runs out.
        /// </summary>
        public string Next(int cmd)
        {
            for (int i = 0; i < 500; i++)
            {
                MessageData m = c.Loop();
                if (m != null && m.body.iCommand == cmd)
                    return Encoding.UTF8.GetString(m.body.body);
                if (m == null)
                    Thread.Sleep(10);
            }
            return null;
        }
    }

    /// <summary>
    /// Open means the Canvas is enabled, so closing the panel hides it while its rows stay in the
    /// scene.
    /// </summary>
    static bool PanelOpen => View<ChatView>().GetComponent<Canvas>().enabled;

    /// <summary>
    /// First chat row whose message text matches exactly, or null if none does.
    /// </summary>
    static Chat Row(string text) => Host.SceneObjects.Select(o => o.GetComponent<Chat>()).FirstOrDefault(r => r != null && r.msgtext.text == text);

    [Fact]
    public void ChatLoginWhenMainScreenStarts()
    {
        EnterGame();
        Assert.True(Sent(99001, "\"id\":101"));
        Until(() => server.Sessions().Any(s => s.isChat && s.characterId == 101), "chat session of 101");
    }

    [Fact]
    public void SentMessageComesBackAsOwnRow()
    {
        EnterGame();
        Tap("chat");
        Assert.True(PanelOpen);
        // Surrounding spaces are typed so the row match on the bare text shows the message is
        // trimmed.
        Host.Type("input", " 大家好 ");
        Tap("send");
        Until(() => Row("大家好") != null, "own row");
        Assert.Contains("grid/Chat(Clone)/name  Text=\"雷霆队长\"", Screen);
        // Own rows get the blue background (15, 147, 230), while rows from others are white.
        Assert.Equal(new Color(15f / 255f, 147f / 255f, 230f / 255f), Row("大家好").bgimg.color);
        Assert.Equal("vip1", Row("大家好").vimg.sprite.name);
        Assert.Equal("", Host.Find("ChatView/input").GetComponent<InputField>().text);
        Assert.True(Sent(99003, "\"topic\":1"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EmptyOrOverlongMessageIsRefusedAndKept()
    {
        EnterGame();
        Tap("chat");
        Host.Type("input", "   ");
        Tap("send");
        UntilShows("发言不能为空");
        Tap("ok");
        // 41 characters is one over the 40-character limit in the refusal.
        string longText = new string('球', 41);
        Host.Type("input", longText);
        Tap("send");
        UntilShows("发言不能超过40个字");
        Assert.Equal(longText, Host.Find("ChatView/input").GetComponent<InputField>().text);
        // Half a second more confirms no 99003 request slips out late.
        Host.Run(0.5f);
        Assert.False(Sent(99003));
    }

    [Fact]
    public void PushedMessageShowsWhilePanelClosedAndRowsStay()
    {
        EnterGame();
        Other other = new Other(102);
        // A topic 0 message with chat object "0" arrives as a row even while the panel is closed.
        other.Send(99003, "{\"id\":102,\"topic\":0,\"chatOjbect\":\"0\",\"content\":\"来战\"}");
        Until(() => Row("来战") != null, "pushed row");
        Assert.False(PanelOpen);
        Assert.Equal("风之子", Row("来战").name.text);
        Assert.Equal(Color.white, Row("来战").bgimg.color);
        Tap("chat");
        Tap("close");
        Host.Run(0.3f);
        Assert.False(PanelOpen);
        Assert.NotNull(Row("来战"));
    }

    [Fact]
    public void ServerRoutesFriendMessagesRenamesAndRefuses()
    {
        EnterGame();
        Other other = new Other(102);
        // 99004 changes the server-side chat name. The following message must carry the new name.
        other.Send(99004, "{\"characterid\":102,\"name\":\"新风\"}");
        Assert.Contains("\"result\":true", other.Next(99004));
        Assert.Equal("新风", server.State.FindCharacter(102).chatname);
        // Topic 1 addresses a player by name. The sender gets a 99002 copy with its new name, and
        // the addressed client shows the row.
        other.Send(99003, "{\"id\":102,\"topic\":1,\"chatOjbect\":\"雷霆队长\",\"content\":\"私聊\"}");
        Assert.Equal("新风", LitJson.JsonMapper.ToObject<Data_ChatMsg_R>(other.Next(99002)).fromName);
        Until(() => Row("私聊") != null && Row("私聊").name.text == "新风", "friend row");

        // An unknown name is refused on 99003.
        other.Send(99003, "{\"id\":102,\"topic\":1,\"chatOjbect\":\"无名\",\"content\":\"在吗\"}");
        Assert.Equal("玩家不存在", (string)LitJson.JsonMapper.ToObject(other.Next(99003))["message"]);
        // A connection that never logged in is refused even though its body names character 101.
        Other stranger = new Other(0);
        stranger.Send(99003, "{\"id\":101,\"topic\":0,\"chatOjbect\":\"0\",\"content\":\"冒名\"}");
        Assert.Equal("请先登录聊天服务器", (string)LitJson.JsonMapper.ToObject(stranger.Next(99003))["message"]);
        Host.Run(0.5f);
        Assert.Null(Row("在吗"));
        Assert.Null(Row("冒名"));
    }
}
