// Stand-in for the game server: listens on 127.0.0.1, decodes the client's request envelope with the
// client's own schema classes, keeps each player's state in memory (made when an account is created)
// and answers each request packet with the reply packets the client reads for it, computed from the
// request and that state. A packet id it does not know gets an error reply.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Collections.Specialized;
using System.Net;
using System.Reflection;
using Task = System.Threading.Tasks.Task;
using GalriVo.Inverse;
using GalriVo.Utility;

namespace GameServer
{
    /// <summary>Marks a method of the server that answers the request packet of this id.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class HandlesAttribute : Attribute
    {
        public HandlesAttribute(uint packetID) { PacketID = packetID; }
        public uint PacketID { get; }
        /// <summary>Sent before the player has a session: account creation and login.</summary>
        public bool WithoutSession { get; set; }
    }

    /// <summary>Marks a method of the server that answers a GET of this path (the content patch).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ServesAttribute : Attribute
    {
        public ServesAttribute(string path) { Path = path; }
        public string Path { get; }
    }

    /// <summary>Marks a method of the server that adds an area's packets to every login reply.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class AddsToLoginAttribute : Attribute { }

    /// <summary>The server; each area's requests are answered in a file of its own (StandInServer.*.cs).</summary>
    public sealed partial class StandInServer : IDisposable
    {
        public const int ERROR_UNKNOWN_REQUEST = 1;
        public const int ERROR_INVALID_SESSION = 256;
        public const int ERROR_FAILED_TO_LOGIN = 259;
        public const int ERROR_NO_PLAYER = 265;
        /// <summary>Seconds for one point of stamina to come back.</summary>
        public const uint STAMINA_RECOVER_CYCLE = 300;
        public const string TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

        /// <summary>One request being answered: its envelope, its player and the packets of the reply.</summary>
        public sealed class Request
        {
            public RequestSchema Envelope;
            public Player Player;
            public readonly List<PacketDataSchema> Replies = new List<PacketDataSchema>();

            public T Read<T>() { return Serializer.Deserialize<T>(Envelope.PacketData ?? new byte[0]); }

            public void Add<T>(PacketIDType id, T data)
            {
                Replies.Add(new PacketDataSchema { PacketID = (uint)id, PacketData = Serializer.Serialize(data) });
            }

            /// <summary>An error reply carries the error packet alone.</summary>
            public void Error(int errorID, string message)
            {
                Replies.Clear();
                Add(PacketIDType.REPLY_ERROR, new ReplyErrorSchema { ErrorID = errorID, Message = message });
            }
        }

        private readonly HttpListener m_Listener = new HttpListener();
        private readonly Dictionary<string, Player> m_Players = new Dictionary<string, Player>();
        private readonly Dictionary<uint, Action<Request>> m_Handlers = new Dictionary<uint, Action<Request>>();
        private readonly HashSet<uint> m_WithoutSession = new HashSet<uint>();
        private readonly List<Action<Request>> m_LoginParts = new List<Action<Request>>();
        private readonly Dictionary<string, Func<NameValueCollection, byte[]>> m_Gets = new Dictionary<string, Func<NameValueCollection, byte[]>>();
        private readonly Random m_Random = new Random();
        private Task m_Loop;

        public StandInServer(int port)
        {
            Address = string.Format("http://127.0.0.1:{0}/", port);
            m_Listener.Prefixes.Add(Address);
            foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            {
                var handles = m.GetCustomAttribute<HandlesAttribute>();
                if (handles != null)
                {
                    m_Handlers[handles.PacketID] = (Action<Request>)m.CreateDelegate(typeof(Action<Request>), this);
                    if (handles.WithoutSession) m_WithoutSession.Add(handles.PacketID);
                }
                if (m.IsDefined(typeof(AddsToLoginAttribute))) m_LoginParts.Add((Action<Request>)m.CreateDelegate(typeof(Action<Request>), this));
                var serves = m.GetCustomAttribute<ServesAttribute>();
                if (serves != null) m_Gets[serves.Path] = (Func<NameValueCollection, byte[]>)m.CreateDelegate(typeof(Func<NameValueCollection, byte[]>), this);
            }
        }

        /// <summary>What the client's settings point at: ClientRequester.SERVICE_SERVER_IP.</summary>
        public string Address { get; private set; }

        public Player FindPlayer(string playerID)
        {
            lock (m_Players)
            {
                m_Players.TryGetValue(playerID ?? "", out Player player);
                return player;
            }
        }

        public void Start()
        {
            m_Listener.Start();
            m_Loop = Task.Run(Listen);
        }

        public void Dispose()
        {
            if (m_Listener.IsListening) m_Listener.Stop();
            m_Listener.Close();
        }

        private async Task Listen()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await m_Listener.GetContextAsync().ConfigureAwait(false); }
                catch (Exception) { return; }
                try { Answer(context); }
                catch (Exception e)
                {
                    Console.WriteLine("Game server stand-in: " + e);
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            byte[] body = null;
            if (context.Request.HttpMethod == "GET" && m_Gets.TryGetValue(context.Request.Url.AbsolutePath.TrimStart('/'), out var get))
            {
                lock (m_Players) body = get(context.Request.QueryString);
            }
            else if (context.Request.HttpMethod == "POST")
            {
                string form = new StreamReader(context.Request.InputStream).ReadToEnd();
                body = AnswerGameRequest(FormField(form, "Request"));
            }
            if (body == null)
            {
                context.Response.StatusCode = 404;
                context.Response.Close();
                return;
            }
            context.Response.ContentType = "application/octet-stream";
            context.Response.Close(body, false);
        }

        private static string FormField(string form, string key)
        {
            foreach (string pair in form.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0 && Uri.UnescapeDataString(pair.Substring(0, eq)) == key)
                    return Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }
            return null;
        }

        /// <summary>The reply envelope for one request envelope (base64 of a RequestSchema).</summary>
        private byte[] AnswerGameRequest(string requestField)
        {
            if (requestField == null) return null;
            RequestSchema envelope = Serializer.Deserialize<RequestSchema>(Convert.FromBase64String(requestField));
            if (envelope == null) return null;
            var request = new Request { Envelope = envelope };
            lock (m_Players)
            {
                if (!m_Handlers.TryGetValue(envelope.PacketID, out Action<Request> handler))
                {
                    request.Error(ERROR_UNKNOWN_REQUEST, "Unknown request " + envelope.PacketID);
                }
                else if (m_WithoutSession.Contains(envelope.PacketID))
                {
                    handler(request);
                }
                else if (!m_Players.TryGetValue(envelope.PlayerID ?? "", out request.Player)
                         || request.Player.PrivateID != envelope.PrivateID || request.Player.SessionID != envelope.SessionID)
                {
                    request.Error(ERROR_INVALID_SESSION, "Invalid session");
                }
                else
                {
                    handler(request);
                }
            }
            var reply = new ReplyPacketSchema
            {
                PlayerID = request.Player != null ? request.Player.PlayerID : envelope.PlayerID,
                PrivateID = request.Player != null ? request.Player.PrivateID : envelope.PrivateID,
                ServerTime = DateTime.UtcNow.ToString(TIME_FORMAT, CultureInfo.InvariantCulture),
            };
            reply.ServerPackets.AddRange(request.Replies);
            return Serializer.Serialize(reply);
        }
    }
}
