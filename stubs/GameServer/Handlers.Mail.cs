// Part of the game-server stand-in: mail (list, read, delete, claim attachments).
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    /// <summary>
    /// A mail in a character's inbox; items are hero fragments (compoundid = hero tid).
    /// </summary>
    public class Mail
    {
        public int id;
        public string title;
        public string content;
        public string sendTime;
        public int isReaded;
        public int islingqu;
        public int gold;
        public int jjcgold;
        public List<Data_ReadMail_R.itemids> itemids = new List<Data_ReadMail_R.itemids>();

        public bool HasRewards()
        {
            return gold > 0 || jjcgold > 0 || itemids.Count > 0;
        }
    }

    public partial class Character
    {
        public List<Mail> mails = new List<Mail>();
    }

    public partial class Server
    {
        [Cmd(5001)]
        object GetMails(Session s, JsonData req)
        {
            Character c = Me(s, req);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            return _MailList(c);
        }

        Mail _FindMail(Character c, JsonData req)
        {
            return c == null ? null : c.mails.Find(x => x.id == Int(req, "mailId"));
        }

        [Cmd(5003)]
        object ReadMail(Session s, JsonData req)
        {
            Character c = Me(s, req);
            Mail m = _FindMail(c, req);
            if (m == null)
            {
                return Fail("邮件不存在");
            }
            m.isReaded = 1;
            return _MailReply(m);
        }

        /// <summary>
        /// Deletes a mail; one whose attachments are still unclaimed is refused.
        /// </summary>
        [Cmd(5004)]
        object DeleteMail(Session s, JsonData req)
        {
            Character c = Me(s, req);
            Mail m = _FindMail(c, req);
            if (m == null)
            {
                return Fail("邮件不存在");
            }
            if (m.HasRewards() && m.islingqu == 0)
            {
                return Fail("请先领取附件");
            }
            c.mails.Remove(m);
            return _MailList(c);
        }

        /// <summary>
        /// Claims the attachments: gold, arena points and fragments go to the character, once.
        /// </summary>
        [Cmd(5005)]
        object LQMailItem(Session s, JsonData req)
        {
            Character c = Me(s, req);
            Mail m = _FindMail(c, req);
            if (m == null)
            {
                return Fail("邮件不存在");
            }
            if (!m.HasRewards())
            {
                return Fail("该邮件没有附件");
            }
            if (m.islingqu == 1)
            {
                return Fail("附件已领取");
            }
            c.gold += m.gold;
            c.jjcgold += m.jjcgold;
            foreach (Data_ReadMail_R.itemids i in m.itemids)
            {
                Fragment f = c.fragments.Find(x => x.tid == i.compoundid);
                if (f == null)
                {
                    f = new Fragment();
                    f.tid = i.compoundid;
                    c.fragments.Add(f);
                }
                f.num += i.count;
            }
            m.islingqu = 1;
            m.isReaded = 1;
            return _MailReply(m);
        }

        Data_GetMails_R _MailList(Character c)
        {
            Data_GetMails_R r = new Data_GetMails_R();
            r.result = true;
            r.message = "";
            r.data = new Data_GetMails_R.Data();
            r.data.maillist = new Data_GetMails_R.maillist[c.mails.Count];
            for (int i = 0; i < c.mails.Count; i++)
            {
                Mail m = c.mails[i];
                Data_GetMails_R.maillist e = new Data_GetMails_R.maillist();
                e.id = m.id;
                e.title = m.title;
                e.isReaded = m.isReaded;
                e.sendTime = m.sendTime;
                r.data.maillist[i] = e;
            }
            return r;
        }

        Data_ReadMail_R _MailReply(Mail m)
        {
            Data_ReadMail_R r = new Data_ReadMail_R();
            r.result = true;
            r.message = "";
            r.data = new Data_ReadMail_R.Data();
            r.data.id = m.id;
            r.data.title = m.title;
            r.data.isReaded = m.isReaded;
            r.data.sendTime = m.sendTime;
            r.data.content = m.content ?? "";
            r.data.gold = m.gold;
            r.data.jjcgold = m.jjcgold;
            r.data.itemids = m.itemids.ToArray();
            r.data.islingqu = m.islingqu;
            return r;
        }
    }
}
