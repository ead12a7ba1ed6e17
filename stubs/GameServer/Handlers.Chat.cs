// Part of the game-server stand-in: the chat server's messages (99003 sent, 99002 pushed) and chat names (99004).
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    public partial class Character
    {
        /// <summary>The name chat shows (set by 99004); null = the role name.</summary>
        public string chatname;

        public string ChatName()
        {
            return string.IsNullOrEmpty(chatname) ? name : chatname;
        }
    }

    public partial class Server
    {
        /// <summary>
        /// A chat message from the logged-in chat character: topic 0 goes to every logged-in chat
        /// client, topic 1 to the player named in chatOjbect (and back to the sender). No reply: the
        /// message comes back as a 99002 push.
        /// </summary>
        [Cmd(99003)]
        object SendChatMsg(Session s, JsonData req)
        {
            Character from = s.isChat ? State.FindCharacter(s.characterId) : null;
            if (from == null)
            {
                return Fail("请先登录聊天服务器");
            }
            string content = (Str(req, "content") ?? "").Trim();
            if (content.Length == 0)
            {
                return Fail("发言不能为空");
            }
            if (content.Length > 40)
            {
                return Fail("发言不能超过40个字");
            }
            HashSet<int> to = new HashSet<int>();
            int topic = Int(req, "topic", -1);
            if (topic == 0)
            {
                foreach (Session o in Sessions())
                {
                    if (o.isChat && o.characterId != 0)
                    {
                        to.Add(o.characterId);
                    }
                }
            }
            else if (topic == 1)
            {
                string target = Str(req, "chatOjbect") ?? "";
                Character c = State.characters.Find(x => x.ChatName() == target);
                if (c == null)
                {
                    return Fail("玩家不存在");
                }
                to.Add(c.characterid);
                to.Add(from.characterid);
            }
            else
            {
                return Fail("频道不存在");
            }
            Data_ChatMsg_R msg = new Data_ChatMsg_R();
            msg.id = from.characterid;
            msg.content = content;
            msg.fromName = from.ChatName();
            msg.viptype = from.viptype;
            foreach (int id in to)
            {
                Push(id, 99002, msg);
            }
            return null;
        }

        /// <summary>
        /// A renamed character's chat name.
        /// </summary>
        [Cmd(99004)]
        object ChangeChatName(Session s, JsonData req)
        {
            Character c = State.FindCharacter(Int(req, "characterid", 0));
            if (c == null)
            {
                return Fail("角色不存在");
            }
            string name = (Str(req, "name") ?? "").Trim();
            if (name.Length == 0)
            {
                return Fail("名字不能为空");
            }
            if (State.characters.Exists(x => x != c && x.ChatName() == name))
            {
                return Fail("昵称已存在");
            }
            c.chatname = name;
            return Ok(null);
        }
    }
}
