/*
 * Drives a settings panel of toggles that picks a server type and a patch type before login. On
 * Start it restores the saved option key, attaches listeners to every toggle, and checks the
 * toggles whose list index matches the current ServerIPConfig enum values, so toggle order in each
 * list must follow the enum ordinals. Choosing a server type enables only the patch types
 * ServerIPConfig.Instance.Contains for it and pre-selects Release. The start button is enabled
 * only while an interactable patch toggle is on. OnStartClicked writes the choices back, copies
 * the server settings into client statics, applies the optional reset flags and advances FlowFSM.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class EntrySceneSettings : MonoBehaviour
    {
        /// <summary>
        /// PlayerPrefs key under which OnStartClicked stores ServerIPConfig.CurrentKey and from
        /// which Start reads it back.
        /// </summary>
        public static readonly string SELECTED_OPTION = "SelectedOption";

        private void Start()
        {
            bool ready = true;
            // Restoring selected option.
            if (PlayerPrefs.HasKey(SELECTED_OPTION))
            {
                // The saved key is assigned before the current server and patch types are read
                // below.
                ServerIPConfig.CurrentKey = PlayerPrefs.GetString(SELECTED_OPTION);
            }

            // Prepare ServerType options.
            bool patchSelectionRequired = false;
            if (null != ServerTypeList)
            {
                Toggle appliedServerTypeOption = null;
                for (int i = 0; i < ServerTypeList.Count; ++i)
                {
                    Toggle toggle = ServerTypeList[i];
                    toggle.onValueChanged.AddListener(ServerTypeHandler);

                    // Index i is compared with the enum ordinal, so the first toggle stands for
                    // ServerType value 0, the second for 1, and so on.
                    if (i == (int)(ServerIPConfig.Instance.CurrentServerType))
                    {
                        appliedServerTypeOption = toggle;
                    }
                }

                // Restoring ServerType option
                if (null != appliedServerTypeOption)
                {
                    // Turning the toggle on also raises onValueChanged if it was off, because the
                    // listener is already attached; the explicit UpdatePatchVersionToggle call
                    // covers a toggle that was already on.
                    appliedServerTypeOption.isOn = true;
                    UpdatePatchVersionToggle(ServerIPConfig.Instance.CurrentServerType);
                    patchSelectionRequired = true;
                }
            }

            // Prepare PatchType options.
            if (null != PatchTypeList)
            {
                Toggle appliedPatchTypeOption = null;
                for (int i = 0; i < PatchTypeList.Count; ++i)
                {
                    Toggle toggle = PatchTypeList[i];
                    toggle.onValueChanged.AddListener(PatchTypeHandler);

                    if (i == (int)(ServerIPConfig.Instance.CurrentPatchType))
                    {
                        appliedPatchTypeOption = toggle;
                    }
                }

                // Restoring PatchType option
                if (null != appliedPatchTypeOption && appliedPatchTypeOption.interactable)
                {
                    appliedPatchTypeOption.isOn = true;
                    patchSelectionRequired = patchSelectionRequired && ready;
                }
            }
            // Start stays disabled unless a server type was restored and some enabled patch toggle
            // is on.
            StartButton.interactable = patchSelectionRequired && (null != PatchTypeList.Find(each => each.interactable && each.isOn));
        }

        /// <summary>
        /// Runs on every server toggle change, including toggles turning off, so it reads the whole
        /// list rather than isOn; with no server toggle on, every patch toggle is disabled.
        /// </summary>
        private void ServerTypeHandler(bool isOn)
        {
            int index = ServerTypeList.FindIndex(toggle => toggle.isOn);
            if (0 <= index)
            {
                UpdatePatchVersionToggle((ServerIPConfig.ServerType)index);
            }
            else
            {
                ResetPatchVersionToggle();
            }
        }

        private void PatchTypeHandler(bool isOn)
        {
            if (null != StartButton)
            {
                StartButton.interactable = (null != PatchTypeList.Find(each => each.interactable && each.isOn));
            }
        }

        /// <summary>
        /// Example: if the server supports Release and one other patch type, both toggles become
        /// interactable but only Release is turned on; unsupported types are turned off and locked.
        /// </summary>
        private void UpdatePatchVersionToggle(ServerIPConfig.ServerType serverType)
        {
            foreach (ServerIPConfig.PatchType type in System.Enum.GetValues(typeof(ServerIPConfig.PatchType)))
            {
                SetupPatchVersionStatus(type, ServerIPConfig.Instance.Contains(serverType, type), (type == ServerIPConfig.PatchType.Release));
            }

            StartButton.interactable = (null != PatchTypeList.Find(each => each.interactable && each.isOn));
        }

        private void ResetPatchVersionToggle()
        {
            // A toggle that was on raises PatchTypeHandler here, which leaves the start button
            // disabled.
            foreach (Toggle toggle in PatchTypeList)
            {
                toggle.isOn = false;
                toggle.interactable = false;
            }
        }

        private void SetupPatchVersionStatus(ServerIPConfig.PatchType type, bool enabled, bool selected)
        {
            // Enum values beyond the number of patch toggles are skipped instead of indexing out
            // of range.
            if ((int)(type) < PatchTypeList.Count)
            {
                Toggle toggle = PatchTypeList[(int)(type)];

                toggle.interactable = enabled;
                toggle.isOn = enabled && selected;
            }
        }

        /// <summary>
        /// Only checks that at least one patch toggle is interactable, not that one is on.
        /// </summary>
        private bool IsValidSettings()
        {
            if (null != PatchTypeList)
            {
                Toggle validSelectedToggle = PatchTypeList.Find(each => each.IsInteractable());
                return (null != validSelectedToggle);
            }

            return false;
        }

        public void OnStartClicked()
        {
            if (IsValidSettings())
            {
                // FindIndex returns the checked toggle's position, cast back to the enum by the
                // same index-to-ordinal rule Start relies on.
                ServerIPConfig.Instance.CurrentServerType = (ServerIPConfig.ServerType)ServerTypeList.FindIndex(each => each.isOn);
                ServerIPConfig.Instance.CurrentPatchType = (ServerIPConfig.PatchType)PatchTypeList.FindIndex(each => each.isOn);
                PlayerPrefs.SetString(SELECTED_OPTION, ServerIPConfig.CurrentKey);

                // These values are read only after the new server and patch types have been
                // stored.
                ClientRequester.SERVICE_SERVER_NAME = ServerIPConfig.GameServerName;
                ClientRequester.SERVICE_SERVER_IP = ServerIPConfig.GameServerIP;
                ContentManager.SERVER_HOST = ServerIPConfig.EditorServerIP;
                ContentManager.PATCH_VERSION = ServerIPConfig.PatchVersion;

                GameDataParser.Instance.LoadPlayerPreferanceByServerType();

                // Setup ResetAccount
                if ((null != ResetAccount) && ResetAccount.isOn)
                {
                    GameDataParser.Instance.DeleteData();
                    GameRecoveryManager.Instance.ClearData();
                }

                // Setup ClearContentData
                if ((null != ClearContentData) && (ClearContentData.isOn))
                {
                    ContentHelper.ClearPatchContent();
                }

                // Setup LoginFlow
                if (null != FlowFSM)
                {
                    // Setup SkipTutorial
                    if ((null != SkipTutorial) && SkipTutorial.isOn)
                    {
                        // The flag is written before the "Yes" event is sent, so the FSM already
                        // sees it when it moves on.
                        HutongGames.PlayMaker.FsmBool flag = FlowFSM.FsmVariables.GetFsmBool("SkipTutorial");
                        if (null != flag)
                        {
                            flag.Value = true;
                        }
                    }

                    FlowFSM.SendEvent("Yes");
                }

                // Testing code for player is not saved properly.
                if (false == GameDataParser.Instance.LoadFromPlayerPrefs())
                {
                    PlayerSystem.Instance.ResetData();
                }

                // Hides the panel once the settings are applied; a click does nothing while
                // IsValidSettings is false.
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Ordered by ServerIPConfig.ServerType ordinal, as PatchTypeList is by PatchType ordinal.
        /// </summary>
        public List<Toggle> ServerTypeList;
        public List<Toggle> PatchTypeList;
        public Toggle ResetAccount;
        public Toggle SkipTutorial;
        public Toggle ClearContentData;

        public PlayMakerFSM FlowFSM;

        public Button StartButton;
    }
}
