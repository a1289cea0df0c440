/*
 * Sends tutorial analytics events by mapping the action's TutorialType and Status choices to the
 * strings that AnalyticsManager.SendTutorialSelectionEvent receives. The static map ties each
 * tutorial type to the key of its first message and to its event name. GetTutorialTypeByName
 * searches that map by key, so other code can report a tutorial from its message text. Sending
 * goes from the int overload, which checks both indices, to the string overload, which drops empty
 * values.
 */
using HutongGames.PlayMaker;

using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [ActionCategory("UI")]
    [Tooltip("Send Tutorial Analytics")]
    public class UITutorialAnalytics : FsmStateAction
    {
        public enum TutorialType
        {
            EnterLevel,
            EditTeam,
            PowerUpHero,
            UnlockSkill,
            Gacha,
            Equipment,
        }

        public enum Status
        {
            Accept,
            Skip,
            Complete,
        }

        [RequiredField]
        public TutorialType TutorialTypeObject;

        [RequiredField]
        public Status StatusType;

        /// <summary>
        /// Pairs the message key a tutorial starts with and the type name sent to analytics.
        /// </summary>
        class TutorialInfo
        {
            public string TutorialName;

            public string TutorialType;

            public TutorialInfo(string tutorialName, string tutorialType)
            {
                TutorialName = tutorialName;
                TutorialType = tutorialType;
            }
        }

        /// <summary>
        /// Keyed by the enum's int value. The event name need not match the enum name: UnlockSkill
        /// is reported as "UpgradeSkill".
        /// </summary>
        private static Dictionary<int, TutorialInfo> m_TutorialInfoMap = new Dictionary<int, TutorialInfo>
        {
            { (int)TutorialType.EnterLevel, new TutorialInfo("UI_TUTORIAL_MESSAGE_ENTER_LEVEL_1", "EnterLevel") },
            { (int)TutorialType.EditTeam, new TutorialInfo("UI_TUTORIAL_TEAM_EDIT_1", "EditTeam") },
            { (int)TutorialType.PowerUpHero, new TutorialInfo("UI_TUTORIAL_POWER_UP_1", "PowerUpHero") },
            { (int)TutorialType.UnlockSkill, new TutorialInfo("UI_TUTORIAL_UNLOCK_SKILL_1", "UpgradeSkill") },
            { (int)TutorialType.Gacha, new TutorialInfo("UI_TUTORIAL_GACHA_1", "Gacha") },
            { (int)TutorialType.Equipment, new TutorialInfo("UI_TUTORIAL_EQUIPMENT_1", "Equipment") },
        };

        /// <summary>
        /// Indexed by the Status enum's int value, so this order must stay Accept, Skip, Complete.
        /// </summary>
        protected static string[] m_StatusTypeStringList = new string[]
        {
            "Accept",
            "Skip",
            "Complete",
        };

        public override void OnEnter()
        {
            Send((int)TutorialTypeObject, (int)StatusType);
            Finish();
        }

        /// <summary>
        /// A linear scan that returns the event name for an exact, case-sensitive key match. Null,
        /// empty or unknown names give an empty string. For example, "UI_TUTORIAL_GACHA_1" returns
        /// "Gacha".
        /// </summary>
        public static string GetTutorialTypeByName(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                foreach (KeyValuePair<int, TutorialInfo> tutorialInfo in m_TutorialInfoMap)
                {
                    if (!string.IsNullOrEmpty(tutorialInfo.Value.TutorialName) && tutorialInfo.Value.TutorialName.Equals(name))
                    {
                        return tutorialInfo.Value.TutorialType;
                    }
                }
            }
            return string.Empty;
        }

        public static void Send(int type, int status)
        {
            // Values outside the tables, such as a status of 3 or -1 or a type int missing from
            // the map, are dropped without sending.
            if (m_TutorialInfoMap.ContainsKey(type) && (status >= 0) && (status < m_StatusTypeStringList.Length))
            {
                Send(m_TutorialInfoMap[type].TutorialType, m_StatusTypeStringList[status]);
            }
        }

        public static void Send(string type, string status)
        {
            // An empty type or status is never passed to AnalyticsManager.
            if (!string.IsNullOrEmpty(type) && !string.IsNullOrEmpty(status))
            {
                AnalyticsManager.SendTutorialSelectionEvent(type, status);
            }
        }
    }
}
