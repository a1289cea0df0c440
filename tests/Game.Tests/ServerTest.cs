using System.IO;
using System.Net;
using System.Net.Sockets;
using GalriVo.Inverse;
using GameServer;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// A test with the game server stand-in running on a free loopback port, the client's settings
    /// pointing at it and a fresh data folder; it also does the host's part for the connection UI
    /// prefab and the connection FSM.
    /// </summary>
    public abstract class ServerTest : SceneTest
    {
        protected readonly StandInServer Server;

        protected ServerTest()
        {
            Server = new StandInServer(FreePort());
            Server.Start();
            ClientRequester.SERVICE_SERVER_IP = Server.Address;
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "GameTests", Path.GetRandomFileName());

            GameObject ui = Resources.Load<GameObject>("Prefabs/UI/ServerConnectionUI");
            if (ui.GetComponent<ServerConnection>() == null)
                ui.AddComponent<ServerConnection>().FSM = ui.AddComponent<PlayMakerFSM>();
        }

        public override void Dispose()
        {
            base.Dispose();
            Server.Dispose();
        }

        /// <summary>A listener that takes requests and never answers, with the client pointed at it
        /// and its time-out reached within a few frames; the caller stops it.</summary>
        protected static TcpListener SilentServer()
        {
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            ClientRequester.SERVICE_SERVER_IP = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/";
            Host.RequestWait = 0f;
            Host.FrameTime = 1f;
            return silent;
        }

        protected static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Plays the connection FSM without retries: "Request" makes the request, and the first
        /// outcome event calls the handler the FSM calls for it, then the FSM's exit: the exit
        /// callback and the connection UI destroyed. Returns that event.
        /// </summary>
        protected static string RunConnection(ServerConnection connection, int maxFrames = 300)
        {
            var events = connection.FSM.Fsm.ReceivedEvents;
            for (int frame = 0, seen = 0; frame < maxFrames; frame++, Host.Frame())
            {
                for (; seen < events.Count; seen++)
                {
                    string outcome = events[seen];
                    switch (outcome)
                    {
                        case "Request": connection.MakeRequest(); continue;
                        case "Success": connection.HandleConnectionSucceeded(); break;
                        case "TimeOut": connection.HandleConnectionTimeOut(); break;
                        case "Maintenance": break;
                        default: connection.HandleConnectionFailed(); break;
                    }
                    connection.OnExit();
                    Object.Destroy(connection.gameObject);
                    return outcome;
                }
            }
            return null;
        }
    }
}
