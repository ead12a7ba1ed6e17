// Part of the game-server stand-in: the listeners, the connections and the command dispatch.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
    /// <summary>
    /// Marks a handler method of Server: `object Name(Session s, JsonData req)`, answering command N.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CmdAttribute : Attribute
    {
        public int Command;

        public CmdAttribute(int command)
        {
            Command = command;
        }
    }

    /// <summary>
    /// One client connection, on the game port or on the chat port.
    /// </summary>
    public class Session
    {
        public TcpClient client;
        public int port;
        public bool isChat;
        public int userId;
        public int characterId;
        public bool closed;

        public void Send(byte[] frame)
        {
            lock (this)
            {
                if (closed)
                {
                    return;
                }
                client.GetStream().Write(frame, 0, frame.Length);
            }
        }

        public void Close()
        {
            lock (this)
            {
                closed = true;
            }
            try
            {
                client.Close();
            }
            catch (Exception e)
            {
            }
        }
    }

    public partial class Server
    {
        public State State;
        public List<string> Received = new List<string>();
        public Action<string> Log = Console.WriteLine;
        public int GamePort;
        public int ChatPort;

        static Dictionary<int, MethodInfo> s_Handlers;

        List<TcpListener> m_Listeners = new List<TcpListener>();
        List<Session> m_Sessions = new List<Session>();
        volatile bool m_Stopped;

        /// <summary>
        /// Loads the seed (null = seed.json beside the assembly) and listens on 127.0.0.1 on both
        /// ports. Returns once both listeners are up.
        /// </summary>
        public static Server Start(string seedPath = null, int gamePort = 11000, int chatPort = 11010)
        {
            if (seedPath == null)
            {
                seedPath = Path.Combine(AppContext.BaseDirectory, "seed.json");
            }
            Server server = new Server();
            server.State = State.Load(seedPath);
            server.GamePort = gamePort;
            server.ChatPort = chatPort;
            server._Listen(gamePort, false);
            server._Listen(chatPort, true);
            return server;
        }

        /// <summary>
        /// Closes the listeners and every connection; the ports can be listened on again at once.
        /// </summary>
        public void Stop()
        {
            m_Stopped = true;
            List<TcpListener> listeners;
            List<Session> sessions;
            lock (m_Sessions)
            {
                listeners = new List<TcpListener>(m_Listeners);
                sessions = new List<Session>(m_Sessions);
                m_Listeners.Clear();
                m_Sessions.Clear();
            }
            foreach (TcpListener l in listeners)
            {
                try
                {
                    l.Stop();
                }
                catch (Exception e)
                {
                }
            }
            foreach (Session s in sessions)
            {
                s.Close();
            }
        }

        /// <summary>
        /// A snapshot of every request received so far, each as "cmd json".
        /// </summary>
        public List<string> Requests()
        {
            lock (Received)
            {
                return new List<string>(Received);
            }
        }

        /// <summary>
        /// A snapshot of the open connections.
        /// </summary>
        public List<Session> Sessions()
        {
            lock (m_Sessions)
            {
                return new List<Session>(m_Sessions);
            }
        }

        /// <summary>
        /// Sends a frame to the chat connection(s) of that character.
        /// </summary>
        public void Push(int characterId, int cmd, object data)
        {
            foreach (Session s in Sessions())
            {
                if (s.isChat && s.characterId == characterId)
                {
                    _Send(s, cmd, data);
                }
            }
        }

        void _Listen(int port, bool isChat)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.ExclusiveAddressUse = false;
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            lock (m_Sessions)
            {
                m_Listeners.Add(listener);
            }
            Thread t = new Thread(() => _AcceptLoop(listener, port, isChat));
            t.IsBackground = true;
            t.Name = "accept " + port;
            t.Start();
        }

        void _AcceptLoop(TcpListener listener, int port, bool isChat)
        {
            while (!m_Stopped)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception e)
                {
                    return;
                }
                client.NoDelay = true;
                Session s = new Session();
                s.client = client;
                s.port = port;
                s.isChat = isChat;
                lock (m_Sessions)
                {
                    if (m_Stopped)
                    {
                        client.Close();
                        return;
                    }
                    m_Sessions.Add(s);
                }
                Thread t = new Thread(() => _ReadLoop(s));
                t.IsBackground = true;
                t.Name = "conn " + port;
                t.Start();
            }
        }

        void _ReadLoop(Session s)
        {
            try
            {
                MessageParse.ReadAll(s.client.GetStream(), (msg) => _Handle(s, msg.body.iCommand, Encoding.UTF8.GetString(msg.body.body)));
            }
            catch (Exception e)
            {
                if (!m_Stopped && !s.closed)
                {
                    _Log(s.port + " connection error: " + e.Message);
                }
            }
            s.Close();
            lock (m_Sessions)
            {
                m_Sessions.Remove(s);
            }
        }

        void _Handle(Session s, int cmd, string json)
        {
            lock (Received)
            {
                Received.Add(cmd + " " + json);
            }
            _Log(s.port + " " + cmd + " " + json);
            MethodInfo handler;
            if (!_GetHandlers().TryGetValue(cmd, out handler))
            {
                _Log(s.port + " " + cmd + " unknown command, no reply");
                return;
            }
            object reply;
            try
            {
                JsonData req = string.IsNullOrWhiteSpace(json) ? new JsonData() : JsonMapper.ToObject(json);
                lock (State)
                {
                    reply = handler.Invoke(this, new object[] { s, req });
                }
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                _Log(s.port + " " + cmd + " handler failed: " + inner);
                return;
            }
            if (reply != null)
            {
                _Send(s, cmd, reply);
            }
        }

        void _Send(Session s, int cmd, object data)
        {
            string json = data as string ?? JsonMapper.ToJson(data);
            _Log(s.port + " " + cmd + " -> " + json);
            try
            {
                s.Send(MessageParse.Parse(0, cmd, json));
            }
            catch (Exception e)
            {
                _Log(s.port + " " + cmd + " send failed: " + e.Message);
            }
        }

        void _Log(string line)
        {
            Action<string> log = Log;
            if (log != null)
            {
                log(line);
            }
        }

        static Dictionary<int, MethodInfo> _GetHandlers()
        {
            if (s_Handlers == null)
            {
                Dictionary<int, MethodInfo> handlers = new Dictionary<int, MethodInfo>();
                foreach (MethodInfo m in typeof(Server).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    CmdAttribute attr = m.GetCustomAttribute<CmdAttribute>();
                    if (attr != null)
                    {
                        handlers[attr.Command] = m;
                    }
                }
                s_Handlers = handlers;
            }
            return s_Handlers;
        }

        // ---- helpers for handlers ----

        /// <summary>
        /// The usual failed reply: {result:false, message, data:null}.
        /// </summary>
        public static Reply Fail(string message)
        {
            Reply r = new Reply();
            r.result = false;
            r.message = message;
            return r;
        }

        /// <summary>
        /// A successful reply with any data object.
        /// </summary>
        public static Reply Ok(object data)
        {
            Reply r = new Reply();
            r.result = true;
            r.message = "";
            r.data = data;
            return r;
        }

        public static int Int(JsonData d, string key, int def = 0)
        {
            JsonData v = Get(d, key);
            if (v == null)
            {
                return def;
            }
            if (v.IsInt)
            {
                return (int)v;
            }
            if (v.IsLong)
            {
                return (int)(long)v;
            }
            if (v.IsDouble)
            {
                return (int)(double)v;
            }
            int n;
            if (v.IsString && int.TryParse((string)v, out n))
            {
                return n;
            }
            return def;
        }

        public static string Str(JsonData d, string key, string def = null)
        {
            JsonData v = Get(d, key);
            if (v == null)
            {
                return def;
            }
            if (v.IsString)
            {
                return (string)v;
            }
            return v.ToJson();
        }

        public static JsonData Get(JsonData d, string key)
        {
            if (d == null || !d.IsObject || !d.ContainsKey(key))
            {
                return null;
            }
            return d[key];
        }

        /// <summary>
        /// The character this request is about: the request's characterId, else the session's.
        /// </summary>
        public Character Me(Session s, JsonData req)
        {
            int id = Int(req, "characterId", 0);
            if (id == 0)
            {
                id = s.characterId;
            }
            return State.FindCharacter(id);
        }
    }

    /// <summary>
    /// The generic reply wrapper for replies with no matching client class.
    /// </summary>
    public class Reply
    {
        public bool result;
        public string message;
        public object data;
    }
}
