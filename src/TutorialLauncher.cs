/*
 * Starts the tutorial level by asking the server to enter a fixed level ID. When the reply carries
 * level info, it saves recovery data, builds the level and plays it. A final connection failure
 * sends the game back to the entry scene.
 */
using UnityEngine;
using System;

namespace GalriVo.Inverse
{
    public class TutorialLauncher
    {
        public  static string TutorialID {get {return "1-5-6-1";}}

        public static void Play()
        {
            LevelSystem.Instance.LevelID = TutorialID;
            var server_connection = ServerConnection.CreateServerConnectionUI(new RequestEnterLevel(LevelSystem.Instance.LevelID, null), null);
            if (null != server_connection)
            {
                var retry_counter = 0;
                server_connection.CanConnectionFailedRetryHandler = (errorID) =>
                {
                    // Connection failures are retried only for error IDs of zero or below.
                    return (errorID <= 0);
                };
                server_connection.CanTimeOutRetryHandler = () =>
                {
                    // The counter belongs to this Play call: the first two timeouts retry, and the
                    // third, reaching 3, stops.
                    retry_counter++;
                    return retry_counter < 3;
                };
                server_connection.ConnectionSucceededHandler = (packetGroup2) =>
                {
                    // Without a LevelInfoPacket the success handler does nothing.
                    if (packetGroup2 != null && packetGroup2.Contains<LevelInfoPacket>() == true)
                    {
                        GameRecoveryManager.Instance.SerializeWhenRequestEnterLevel();
                        LevelSystem.Instance.BuildCurrentLevel(packetGroup2.ReplyPacket<LevelInfoPacket>().Data);
                        LevelSystem.Instance.Play();
                    }
                };
                server_connection.ConnectionFailedHandler = (erroID, erroMessage) =>
                {
                    UnityEngine.Application.LoadLevel("EntryScene");
                };
            }
            else
            {
                UnityEngine.Debug.LogError("TutorialLauncher Request Play Error");
            }            
        }
    }

}
