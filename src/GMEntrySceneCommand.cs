/*
 * Debug commands for the entry scene: wiping saved player data, reloading the entry scene, jumping
 * to a scene by build index, changing the request server IP and pushing a fixed test PlayerInfo
 * into PlayerSystem. Registration with GMTool and UI drawing follow the same Start, OnDestroy and
 * OnGUI pattern as the other GM components.
 */
using UnityEngine;
using GalriVo.Inverse.Utility.Attribute;
using GalriVo.Inverse.Utility.Tools;


namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/GMEntrySceneCommand")]
    public class GMEntrySceneCommand : MonoBehaviour
    {
        public PlayMakerFSM m_FlowControl;

        private void Start()
        {
            GMTool.RegisterClass(typeof(GMEntrySceneCommand), this);
        }

        private void OnDestroy()
        {
            GMTool.UnRigisterClass(typeof(GMEntrySceneCommand), this);
        }

        private void Update()
        {
        }

        private void OnGUI()
        {
            GMTool.GMCommandUI();
        }

        [GmMethod("ResetPlayerData")]
        public bool GMResetPlayerData(string[] parameters)
        {
            // Stored data is deleted and the in-memory player state reset before the reload, so
            // EntryScene starts from the cleared state; GMReload ignores its parameters, so null
            // is passed.
            GameDataParser.Instance.DeleteData();
            PlayerSystem.Instance.ResetData();

            GMReload(null);
            return true;
        }

        [GmMethod("Reload")]
        public bool GMReload(string[] parameters)
        {
            Application.LoadLevel("EntryScene");
            return true;
        }

        [GmMethod("Goto")]
        public bool GMGoto(string[] parameters)
        {
            if (parameters.Length > 0)
            {
                int index = 0;
                if (int.TryParse(parameters[0], out index))
                {
                    // The index must be below Application.levelCount, e.g. with 4 scenes in the
                    // build "3" loads and "4" only logs a warning and returns false.
                    if (index < Application.levelCount)
                    {
                        Application.LoadLevel(index);
                        return true;
                    }
                    else
                    {
                        Debug.LogWarning(string.Format("Level index: {0} can't be loaded!!", index));
                    }
                }
            }
            return false;
        }

        [GmMethod("ChangeRequestIP")]
        public bool GMChangeRequestIP(string[] parameters)
        {
            if (parameters.Length > 0)
            {
                // parameters[0] is passed as is to ClientRequester.ChangeServerIP, with no format
                // check here.
                ClientRequester.ChangeServerIP(parameters[0]);
                return true;
            }
            return false;
        }

        [GmMethod("CreateFakePlayerInfo")]
        public bool GMCreateFakePlayerInfo(string[] parameters)
        {
            // Fills a PlayerInfo with fixed large values (level 100, 1000000 experience and friend
            // points, 1000 max stamina) and hands it to PlayerSystem.UpdatePlayerInfo.
            PlayerInfo info = new PlayerInfo();
            if (null != info)
            {
                info.PlayerID = "GM_TEST_PLAYER";
                info.Experience = 1000000;
                info.FriendPoint = 1000000;
                info.Level = 100;
                info.MaxStamina = 1000;
                info.Name = "Dummy_Test";

                PlayerSystem.Instance.UpdatePlayerInfo(info);
            }
            return true;
        }
    }
}
