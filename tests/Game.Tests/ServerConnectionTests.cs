/*
 * Runs ServerConnection requests against the test server through RunConnection, which plays the
 * connection FSM's events and calls the matching handler. The tests cover an account made and then
 * logged in, a request the server rejects, a login for an unknown player and a listener that never
 * answers. Each test checks the outcome event, the handler's effect and the static
 * ConnectionStatus left behind.
 */
using System.Net.Sockets;
using GalriVo.Inverse;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Server requests through ServerConnection.</summary>
    public class ServerConnectionTests : ServerTest
    {
        /// <summary>A request whose packet id no server handler knows.</summary>
        private class UnknownRequest : RequestPacket
        {
            /// <summary>
            /// The server has no handler for this id, so it answers with ERROR_UNKNOWN_REQUEST.
            /// </summary>
            protected override uint GetPacketID() { return 0xFFFF; }
        }

        [Fact]
        public void CreateAccountThenLoginReachTheServerAndThePlayerSystem()
        {
            ServerConnection create = ServerConnection.CreateServerConnectionUI(new RequestCreateNewAccount("Tester"));
            string playerSeenBySuccess = null;
            // The reply is applied before this handler runs, so the login packet is in the group
            // and the new player id is already in PlayerSystem.
            create.ConnectionSucceededHandler = group =>
            {
                Assert.True(group.Contains<LoginPacket>());
                playerSeenBySuccess = PlayerSystem.Instance.PlayerInfo.PlayerID;
            };

            Assert.Equal("Success", RunConnection(create));
            GameServer.Player player = Server.FindPlayer(playerSeenBySuccess);
            Assert.NotNull(player);
            Assert.Equal("Tester", player.Name);
            Assert.Equal(36, PlayerSystem.Instance.PlayerInfo.PrivateID.Length);
            Assert.Equal(ServerConnection.Status.Success, ServerConnection.ConnectionStatus);

            // A second login opens a new session on the server, and the client takes that session
            // id in place of the one from account creation.
            int firstSession = PlayerSystem.Instance.PlayerInfo.SessionID;
            ServerConnection login = ServerConnection.CreateServerConnectionUI(new RequestLogin());
            Assert.Equal("Success", RunConnection(login));
            Assert.Equal(player.SessionID, PlayerSystem.Instance.PlayerInfo.SessionID);
            Assert.NotEqual(firstSession, player.SessionID);
        }

        [Fact]
        public void AnErrorReachesTheFailedHandlerWithItsIdAndBox()
        {
            var unknown = new UnknownRequest { PlayerInfo = new PlayerInfo { PlayerID = "000000000", PrivateID = "nobody" } };
            ServerConnection connection = ServerConnection.CreateServerConnectionUI(unknown);
            int errorID = 0;
            connection.ConnectionFailedHandler = (id, message) => errorID = id;

            Assert.Equal("Failure", RunConnection(connection));
            Assert.Equal(GameServer.StandInServer.ERROR_UNKNOWN_REQUEST, errorID);
            // A server error only asks for OK, while a connection error is asked as a yes/no
            // question.
            Assert.Equal(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_OK, connection.GivenMessageBoxType(errorID));
            Assert.Equal(MessageBoxComponent.MessageBoxType.MESSAGE_BOX_TYPE_YESNO, connection.GivenMessageBoxType(ClientRequester.REQUEST_ERROR_ON_CONNECTION));
            Assert.Equal(ServerConnection.Status.Failed, ServerConnection.ConnectionStatus);

            var stranger = new RequestLogin { PlayerInfo = new PlayerInfo { PlayerID = "000000000", PrivateID = "nobody" } };
            // A login for an id the server does not know ends in its own event, not in Failure.
            Assert.Equal("NoPlayerDBOrID&UUIDError", RunConnection(ServerConnection.CreateServerConnectionUI(stranger)));
        }

        [Fact]
        public void AServerThatDoesNotAnswerTimesOut()
        {
            // The client now points at a listener that never replies, and the request's wait runs
            // out within a few one-second frames, so 60 frames are enough.
            TcpListener silent = SilentServer();
            try
            {
                ServerConnection connection = ServerConnection.CreateServerConnectionUI(new RequestCreateNewAccount("Tester"));
                bool timedOut = false;
                connection.ConnectionTimeOutHandler = () => timedOut = true;

                Assert.Equal("TimeOut", RunConnection(connection, 60));
                Assert.True(timedOut);
                Assert.Equal(ServerConnection.Status.Timeout, ServerConnection.ConnectionStatus);
            }
            finally
            {
                silent.Stop();
            }
        }
    }
}
