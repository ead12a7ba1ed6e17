// Part of the game-server stand-in: the tutorial guide's step bookkeeping and the nickname (1006).
using LitJson;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>
        /// Moves a guide step in from..to-1 on to `to`; any other step is kept. Called where the
        /// client moves it too: 9002 (2, 3), 4003 (3, 4), 10003 (5, 6), 8003 (0, 10: below 10 to 10).
        /// </summary>
        public void AdvanceGuide(Character c, int from, int to)
        {
            if (c != null && c.guidestep >= from && c.guidestep < to)
            {
                c.guidestep = to;
            }
        }

        /// <summary>
        /// Nickname from the guide's name panel. An empty name keeps the old one (skip); a name in
        /// use by another character is refused. Either way the guide leaves step 1 (naming) for 2.
        /// </summary>
        [Cmd(1006)]
        object ChangeNickname(Session s, JsonData req)
        {
            Character c = Me(s, req);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            string name = (Str(req, "nickname") ?? "").Trim();
            Character other = name.Length > 0 ? State.FindCharacterByName(name) : null;
            if (other != null && other != c)
            {
                return Fail("昵称已存在");
            }
            if (name.Length == 1)
            {
                return Fail("昵称太短");
            }
            Data_ChangeNickname_R r = new Data_ChangeNickname_R();
            r.result = true;
            r.message = "";
            if (name.Length > 0)
            {
                c.name = name;
                r.message = "修改成功";
            }
            AdvanceGuide(c, 1, 2);
            r.data = new Data_ChangeNickname_R.Data();
            r.data.name = c.name;
            return r;
        }
    }
}
