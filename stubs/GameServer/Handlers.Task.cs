// Part of the game-server stand-in: tasks (commissions), 8001-8005.
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    /// <summary>
    /// A task of the pool: the hero (template tid) whose fragments it gives, its time in seconds,
    /// the fragment count and the level it needs.
    /// </summary>
    public class TaskTemplate
    {
        public int tid;
        public int heroid;
        public string taskname;
        public string description;
        public int time;
        public int fragment;
        public int needlv;
    }

    /// <summary>
    /// One of a character's three tasks. isstart: 0 not started, 1 running since start (unix
    /// seconds), 2 ended at once.
    /// </summary>
    public class CharacterTask
    {
        public int id;
        public int tid;
        public int isstart;
        public long start;
    }

    public partial class Character
    {
        public List<CharacterTask> tasks = new List<CharacterTask>();
        /// <summary>The pool index the next new task is taken from.</summary>
        public int tasknext;
    }

    public partial class State
    {
        public List<TaskTemplate> taskPool = new List<TaskTemplate>();

        public TaskTemplate FindTask(int tid)
        {
            return taskPool.Find(t => t.tid == tid);
        }
    }

    public partial class Server
    {
        [Cmd(8001)]
        object GetTask(Session s, JsonData req)
        {
            Character c = Me(s, req);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            while (c.tasks.Count < 3)
            {
                c.tasks.Add(_NewTask(c));
            }
            return TaskReply(c);
        }

        /// <summary>
        /// Three new tasks for 10k gold (the request's online gold counts); refused while one runs.
        /// </summary>
        [Cmd(8002)]
        object RefreshAllTask(Session s, JsonData req)
        {
            Character c = Me(s, req);
            if (c == null)
            {
                return Fail("角色不存在");
            }
            if (c.tasks.Exists(t => t.isstart > 0))
            {
                return Fail("委托任务正在进行，无法刷新");
            }
            if (!_Pay(c, Int(req, "onlinegold"), 10000))
            {
                return Fail("金币不足");
            }
            int old = c.tasks.Count;
            for (int i = 0; i < 3; i++)
            {
                c.tasks.Add(_NewTask(c));
            }
            c.tasks.RemoveRange(0, old);
            return TaskReply(c);
        }

        [Cmd(8003)]
        object StartTask(Session s, JsonData req)
        {
            Character c = Me(s, req);
            CharacterTask t = c == null ? null : c.tasks.Find(x => x.id == Int(req, "taskid"));
            if (t == null)
            {
                return Fail("委托任务不存在");
            }
            if (t.isstart != 0)
            {
                return Fail("委托任务已经开始");
            }
            if (c.level < State.FindTask(t.tid).needlv)
            {
                return Fail("等级不足，无法开始委托任务");
            }
            t.isstart = 1;
            t.start = State.Now();
            AdvanceGuide(c, 0, 10);
            return TaskReply(c);
        }

        /// <summary>
        /// Ends a running task at once for 20k gold, 50k for 2 fragments, 100k for 3.
        /// </summary>
        [Cmd(8004)]
        object EndTask(Session s, JsonData req)
        {
            Character c = Me(s, req);
            CharacterTask t = c == null ? null : c.tasks.Find(x => x.id == Int(req, "taskid"));
            if (t == null)
            {
                return Fail("委托任务不存在");
            }
            if (t.isstart != 1)
            {
                return Fail("委托任务没有在进行");
            }
            int frag = State.FindTask(t.tid).fragment;
            if (!_Pay(c, Int(req, "onlinegold"), frag == 3 ? 100000 : frag == 2 ? 50000 : 20000))
            {
                return Fail("金币不足");
            }
            t.isstart = 2;
            return TaskReply(c);
        }

        /// <summary>
        /// A finished task gives its hero's fragments and makes way for a new task.
        /// </summary>
        [Cmd(8005)]
        object GetTaskAward(Session s, JsonData req)
        {
            Character c = Me(s, req);
            CharacterTask t = c == null ? null : c.tasks.Find(x => x.id == Int(req, "taskid"));
            if (t == null)
            {
                return Fail("委托任务不存在");
            }
            TaskTemplate tt = State.FindTask(t.tid);
            if (_TaskCd(t, tt) > 0 || t.isstart == 0)
            {
                return Fail("委托任务尚未完成");
            }
            Fragment f = c.fragments.Find(x => x.tid == tt.heroid);
            if (f == null)
            {
                f = new Fragment();
                f.tid = tt.heroid;
                c.fragments.Add(f);
            }
            f.num += tt.fragment;
            c.tasks[c.tasks.IndexOf(t)] = _NewTask(c);
            return TaskReply(c);
        }

        public Data_GetTask_R TaskReply(Character c)
        {
            Data_GetTask_R r = new Data_GetTask_R();
            r.result = true;
            r.message = "";
            r.data = new Data_GetTask_R.Data();
            r.data.tasklist = new Data_GetTask_R.tasklist[c.tasks.Count];
            for (int i = 0; i < c.tasks.Count; i++)
            {
                CharacterTask t = c.tasks[i];
                TaskTemplate tt = State.FindTask(t.tid);
                HeroTemplate h = State.FindTemplate(tt.heroid);
                Data_GetTask_R.tasklist e = new Data_GetTask_R.tasklist();
                e.id = t.id;
                e.heroid = tt.heroid;
                e.heroname = h == null ? "" : h.name;
                e.taskname = tt.taskname;
                e.description = tt.description;
                e.time = tt.time;
                e.isstart = t.isstart;
                e.cd = _TaskCd(t, tt);
                e.fragment = tt.fragment;
                e.ismeet = c.level >= tt.needlv ? 1 : 0;
                r.data.tasklist[i] = e;
            }
            return r;
        }

        static int _TaskCd(CharacterTask t, TaskTemplate tt)
        {
            if (t.isstart == 0)
            {
                return tt.time;
            }
            if (t.isstart == 2)
            {
                return 0;
            }
            return (int)Math.Max(0, tt.time - (State.Now() - t.start));
        }

        /// <summary>
        /// Takes cost from the gold plus the online gold the client has not yet reported; false
        /// (nothing changed) when that is short.
        /// </summary>
        static bool _Pay(Character c, int onlinegold, int cost)
        {
            long have = c.gold + Math.Max(0, onlinegold);
            if (have < cost)
            {
                return false;
            }
            c.gold = have - cost;
            return true;
        }

        /// <summary>
        /// The next pool task (in pool order, going round) that the character does not hold now.
        /// </summary>
        CharacterTask _NewTask(Character c)
        {
            TaskTemplate tt = null;
            for (int i = 0; i < State.taskPool.Count && tt == null; i++)
            {
                TaskTemplate p = State.taskPool[(c.tasknext + i) % State.taskPool.Count];
                if (!c.tasks.Exists(x => x.tid == p.tid))
                {
                    tt = p;
                    c.tasknext = (c.tasknext + i + 1) % State.taskPool.Count;
                }
            }
            CharacterTask t = new CharacterTask();
            t.id = State.NextId();
            t.tid = tt.tid;
            return t;
        }
    }
}
