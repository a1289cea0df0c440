/*
 * Debug commands for the main menu, registered with GMTool under this type in Start, unregistered
 * in OnDestroy, with the command UI drawn on each OnGUI. AddItem reads key=value tokens, SellItem
 * only logs, and EnterFakeLevel loads the GamePlay scene.
 */
using System;
using UnityEngine;
using GalriVo.Inverse.Utility.Attribute;
using GalriVo.Inverse.Utility.Tools;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/GMMainMenuCommand")]
    public class GMMainMenuCommand : MonoBehaviour
    {

        private void Start()
        {
            GMTool.RegisterClass(typeof(GMMainMenuCommand), this);
        }

        private void OnDestroy()
        {
            GMTool.UnRigisterClass(typeof(GMMainMenuCommand), this);
        }

        private void Update()
        {
        }

        private void OnGUI()
        {
            GMTool.GMCommandUI();
        }

        [GmMethod("AddItem")]
        public bool GMAddItem(string[] parameters)
        {
            int itemId = -1;
            bool syncWithServer = false;
            string value = string.Empty;

            // Each token is checked for "id=" then "sync=" anywhere in its text, and that key is
            // stripped out, e.g. ["id=42","sync=true"] gives itemId 42 and syncWithServer true. A
            // value that fails to parse, such as "id=abc", returns false at once; tokens with
            // neither key are ignored.
            foreach (string exp in parameters)
            {
                if (exp.IndexOf("id=") != -1)
                {
                    value = exp.Replace("id=", string.Empty);
                    if (!int.TryParse(value, out itemId))
                    {
                        return false;
                    }
                }
                else if (exp.IndexOf("sync=") != -1)
                {
                    value = exp.Replace("sync=", string.Empty);
                    if (!bool.TryParse(value, out syncWithServer))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        [GmMethod("SellItem")]
        public bool GMSellItem(string[] parameters)
        {
            Debug.Log("Under Construction");
            return true;
        }

        [GmMethod("EnterFakeLevel")]
        public bool GMEnterFakeLevel(string[] parameters)
        {
            Application.LoadLevel("GamePlay");
            return true;
        }
    }
}
