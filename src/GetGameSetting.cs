using HutongGames.PlayMaker;
using UnityEngine;
using GalriVo.Inverse;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Get GamePlay Setting
    /// </summary>
    [ActionCategory("GamePlay")]
    [Tooltip("Get GamePlay settings")]
    public class GetGameSetting : FsmStateAction
    {
        public enum GameSetting
        {
            None,
            /// <summary>
            /// Whether wheel rotation is enabled
            /// </summary>
            IsWheelRotationEnabled,

            /// <summary>
            /// Get WheelTrigger CDTime
            /// </summary>
            WheelTriggerTime,

            /// <summary>
            /// Get enemy atb time by enemy index
            /// </summary>
            EnemyATBTime,

            /// <summary>
            /// If it is true, the monster can attack in any condition;
            /// Otherwise, only if the player encounters the monster can the monster attack;
            /// </summary>
            CanMonsterAttackInAllCondition,
        }

        public GameSetting Setting;

        public FsmInt EnemyIndex;

        /// <summary>
        /// Store the result of the setting
        /// </summary>
        [Tooltip("Store the result of the setting")]
        [ActionSection("Store Result")]
        [UIHint(UIHint.Variable)]
        public FsmVar StoreResult;

        [Tooltip("Repeat every frame")]
        public bool EveryFrame = false;

        /// <summary>
        /// Reset leaves Setting and StoreResult untouched. None, and any value not listed in the
        /// switch, writes nothing.
        /// </summary>
        public override void Reset()
        {
            EnemyIndex = 0;
        }

        public override void OnEnter()
        {
            GetGameSettings();

            if (!EveryFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            GetGameSettings();
        }

        public float GetWheelTriggerCDTime()
        {
            GameObject wheelTriggerObject = GameObject.Find("WheelTrigger");
            if (null != wheelTriggerObject)
            {
                WheelTriggerComponent wheelTriggerComponent = wheelTriggerObject.GetComponent<WheelTriggerComponent>();
                if (null != wheelTriggerComponent)
                {
                    return wheelTriggerComponent.CDTime;
                }
            }

            // Returns 0 when the trigger object or its component is missing, which reads the same
            // as a real zero cooldown.
            return 0.0f;
        }

        /// <summary>
        /// The index is passed straight to the current monster team. A null result gives 0, the
        /// same value a monster with an empty gauge would return.
        /// </summary>
        public float GetEnemyATBTimeByIndex(int index)
        {
            GameObject enemyObject = MonsterTeamComponent.Current.GetMonsterByIndex(index);
            if (null != enemyObject)
            {
                MonsterComponent monsterComponent = enemyObject.GetComponent<MonsterComponent>();
                if (null != monsterComponent)
                {
                    return monsterComponent.CurrentATBValue;
                }
            }

            return 0.0f;
        }

        protected void GetGameSettings()
        {
            switch(Setting)
            {
                // is wheel rotation enabled
                case GameSetting.IsWheelRotationEnabled:
                    if (!StoreResult.IsNone)
                    {
                        // SetValue gets a bool here but a float for the time settings, so the
                        // stored variable's type has to match the setting that was chosen.
                        StoreResult.SetValue(GamePlaySettings.Instance.IsWheelRotationEnabled);
                    }
                    break;

                // get WheelTrigger time
                case GameSetting.WheelTriggerTime:
                    if (!StoreResult.IsNone)
                    {
                        StoreResult.SetValue(GetWheelTriggerCDTime());
                    }
                    break;

                // get enemy atb time by enemy index
                case GameSetting.EnemyATBTime:
                    if (!StoreResult.IsNone)
                    {
                        StoreResult.SetValue(GetEnemyATBTimeByIndex(EnemyIndex.Value));
                    }
                    break;

                  /* If it is true, the monster can attack in any condition;
                   * Otherwise, only if the player encounters the monster can the monster attack;
                   */
                case GameSetting.CanMonsterAttackInAllCondition:
                    if (!StoreResult.IsNone)
                    {
                        StoreResult.SetValue(GamePlaySettings.Instance.CanMonsterAttackInAllCondition);
                    }
                    break;


            }
        }
    }
}
