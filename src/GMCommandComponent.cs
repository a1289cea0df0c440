/*
 * Exposes debug commands for a battle scene: each method tagged with GmMethod takes a string array
 * of parameters and returns whether it acted. The component registers itself with GMTool under its
 * own type in Start, unregisters in OnDestroy, and asks GMTool to draw its command UI on every
 * OnGUI pass. Commands work on shared scene state: the hero team through
 * HeroTeamComponent.Current, the monster team through MonsterTeamComponent.Current, and objects
 * found by name such as MonsterPanel, CurrentLevel, WheelTrigger, GemPool, Main Camera and
 * DamageEffect. Many commands start behaviour by sending named events to PlayMakerFSM components
 * rather than calling game logic directly.
 */
using System;
using UnityEngine;
using GalriVo.Inverse.Utility.Attribute;
using GalriVo.Inverse.Utility.Tools;


namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/GMCommandComponent")]
    public class GMCommandComponent : MonoBehaviour
    {
        /// <summary>
        /// Assigned in the inspector; GMTriggerHeroAbilityByIndex returns false while it is unset.
        /// </summary>
        public WheelSlotTriggerComponent WheelSlotTriggerComponent;

        private void Start()
        {
            GMTool.RegisterClass(typeof(GMCommandComponent), this);
        }

        private void OnDestroy()
        {
            GMTool.UnRigisterClass(typeof(GMCommandComponent), this);
        }

        private void Update()
        {
        }

        private void OnGUI()
        {
            GMTool.GMCommandUI();
        }

        /// <summary>
        /// parameters[0] names a prefab under PathConfig.HERO_SKILLS_PATH, so "Slash" loads
        /// HERO_SKILLS_PATH + "Slash". The whole array is cloned into the spawned object's
        /// ParameterParserComponent before the FSM receives "Execute", and true is returned only
        /// when that FSM exists.
        /// </summary>
        [GmMethod("TestSkill")]
        public bool GMTestSkill(string[] parameters)
        {
            if (null != parameters && parameters.Length > 0)
            {
                GameObject skillGo = (GameObject)GameObject.Instantiate(Resources.Load(string.Format("{0}{1}", PathConfig.HERO_SKILLS_PATH, parameters[0])));
                if (null != skillGo)
                {
                    ParameterParserComponent parser = skillGo.GetComponent<ParameterParserComponent>();
                    if (null != parser)
                    {
                        parser.Parameters = (string[])parameters.Clone();
                    }

                    PlayMakerFSM fsm = skillGo.GetComponent<PlayMakerFSM>();
                    if (null != fsm)
                    {
                        fsm.SendEvent("Execute");
                        return true;
                    }
                }
            }
            return false;
        }

        [GmMethod("KillAllEnemy")]
        public bool GMKillAllEnemy(string[] parameters)
        {
            // HP is zeroed before TriggerHurt is sent, so whatever the FSM reads on that event
            // already sees 0.
            foreach (GameObject monsterGo in MonsterTeamComponent.Current.MonsterList)
            {
                HpPropertyComponent hp = monsterGo.GetComponent<HpPropertyComponent>();
                if (null != hp)
                    hp.Value = 0;

                PlayMakerFSM fsm = monsterGo.GetComponent<PlayMakerFSM>();
                if (null != fsm)
                    fsm.SendEvent("TriggerHurt");
            }

            return true;
        }

        [GmMethod("KillMe")]
        public bool GMKillMe(string[] parameters)
        {
            HeroTeamComponent.Current.CurrentHP = 0;
            return true;
        }

        /// <summary>
        /// parameters[0] is the wheel slot index, e.g. "2" calls OnTriggered(2, 1f); a non-numeric
        /// value returns false.
        /// </summary>
        [GmMethod("TriggerHeroAbilityByIndex")]
        public bool GMTriggerHeroAbilityByIndex(string[] parameters)
        {
            if (null != parameters && parameters.Length > 0)
            {
                int index = 0;
                if (null != this.WheelSlotTriggerComponent && int.TryParse(parameters[0], out index))
                {
                    this.WheelSlotTriggerComponent.OnTriggered(index, 1f);
                    return true;
                }
            }
            return false;
        }

        [GmMethod("ResetHpAp")]
        public bool GMResetHpAp(string[] parameters)
        {

            // With two values the action points are set from parameters[1] before HP from
            // parameters[0], e.g. ["500","50"] gives HP 500 and AP 50; with none, AP goes to 100
            // and HP to TotalHP. float.Parse throws on text that is not a number.
            if (parameters.Length > 0)
            {
                if (parameters.Length > 1)
                {
                    HeroTeamComponent.Current.CurrentActionPoint = float.Parse(parameters[1]);
                }
                HeroTeamComponent.Current.CurrentHP = float.Parse(parameters[0]);
            }
            else
            {
                HeroTeamComponent.Current.CurrentActionPoint = 100;
                HeroTeamComponent.Current.CurrentHP = HeroTeamComponent.Current.TotalHP;
            }

            return true;
        }

        [GmMethod("GoWave")]
        public bool GMGoWave(string[] parameters)
        {
            GameObject monsterListGo = GameObject.Find("MonsterPanel");
            if (null == monsterListGo)
                return false;

            // Every child of MonsterPanel that carries both a MonsterComponent and an FSM is
            // zeroed and sent TriggerHurt; children missing either are left alone.
            for (int i = 0; i < monsterListGo.transform.childCount; i++)
            {
                MonsterComponent mc = monsterListGo.transform.GetChild(i).GetComponent<MonsterComponent>();
                PlayMakerFSM fsm = monsterListGo.transform.GetChild(i).GetComponent<PlayMakerFSM>();
                if (null != mc && null != fsm)
                {
                    mc.CurrentHP = 0;
                    fsm.SendEvent("TriggerHurt");
                }
            }

            if (parameters.Length > 0)
            {
                GameObject levelGo = GameObject.Find("CurrentLevel");
                LevelComponent lc = levelGo.GetComponent<LevelComponent>();
                // The wave parameter is 1-based, so "3" stores CurrentWaveIndex 2.
                lc.CurrentWaveIndex = int.Parse(parameters[0]) - 1;
            }
            return true;
        }

        [GmMethod("SetMonsterHPRatio")]
        public bool GMSetMonsterHPRatio(string[] parameters)
        {
            // index stays -1 unless a monster index is given; -1 means apply the ratio to every
            // monster.
            int index = -1;
            float ratio = 1.0f;
            if (null != parameters)
            {
                // One value is a ratio for all monsters, e.g. ["0.5"]; two values are an index and
                // a ratio, e.g. ["2","0.5"] targets MonsterList[2]. float.TryParse sets ratio to 0
                // when it fails, so ["abc"] gives ratio 0.
                if (parameters.Length == 1)
                {
                    float.TryParse(parameters[0], out ratio);
                }
                else if (parameters.Length > 1)
                {
                    // An index that does not parse, or is not below the list count, returns false
                    // before anything changes; with 3 monsters, ["5","0.5"] fails. A negative
                    // index such as "-1" passes this test and then falls into the all-monsters
                    // branch below.
                    if (int.TryParse(parameters[0], out index) && index < MonsterTeamComponent.Current.MonsterList.Count)
                    {
                        float.TryParse(parameters[1], out ratio);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            if (index >= 0)
            {
                GameObject monster = MonsterTeamComponent.Current.MonsterList[index];
                if (null != monster)
                {
                    HpPropertyComponent hpComp = monster.GetComponent<HpPropertyComponent>();
                    if (null != hpComp)
                        hpComp.SetRatio(ratio);
                }
            }
            else
            {
                foreach (GameObject monster in MonsterTeamComponent.Current.MonsterList)
                {
                    HpPropertyComponent hpComp = monster.GetComponent<HpPropertyComponent>();
                    if (null != hpComp)
                        hpComp.SetRatio(ratio);
                }
            }
            return true;
        }

        [GmMethod("SetMonsterATBRatio")]
        public bool GMSetMonsterATBRatio(string[] parameters)
        {
            // Same argument rules as GMSetMonsterHPRatio, applied to ATBPropertyComponent instead
            // of HP.
            int index = -1;
            float ratio = 1.0f;
            if (null != parameters)
            {
                if (parameters.Length == 1)
                {
                    float.TryParse(parameters[0], out ratio);
                }
                else if (parameters.Length > 1)
                {
                    if (int.TryParse(parameters[0], out index) && index < MonsterTeamComponent.Current.MonsterList.Count)
                    {
                        float.TryParse(parameters[1], out ratio);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            if (index >= 0)
            {
                GameObject monster = MonsterTeamComponent.Current.MonsterList[index];
                if (null != monster)
                {
                    ATBPropertyComponent tbComp = monster.GetComponent<ATBPropertyComponent>();
                    if (null != tbComp)
                        tbComp.SetRatio(ratio);
                }
            }
            else
            {
                foreach (GameObject monster in MonsterTeamComponent.Current.MonsterList)
                {
                    ATBPropertyComponent tbComp = monster.GetComponent<ATBPropertyComponent>();
                    if (null != tbComp)
                        tbComp.SetRatio(ratio);
                }
            }
            return true;
        }

        [GmMethod("SetHeroATBRatio")]
        public bool GMSetHeroATBRatio(string[] parameters)
        {
            // Default 1.0 when no parameter is given; an unparseable value leaves 0 because
            // TryParse writes 0 on failure.
            float ratio = 1.0f;
            if (null != parameters && parameters.Length > 0)
            {
                float.TryParse(parameters[0], out ratio);
            }

            Debug.Log("SetHeroATB ratio: " + ratio);

            GameObject go = GameObject.Find("WheelTrigger");
            if (null != go)
            {
                WheelTriggerComponent wheelTriggerComp = go.GetComponent<WheelTriggerComponent>();
                if (null != wheelTriggerComp)
                {
                    wheelTriggerComp.ATBRatio = ratio;
                    return true;
                }
            }

            return false;
        }

        [GmMethod("SetActionPoint")]
        public bool GMSetActionPoint(string[] parameters)
        {
            // No parameter gives 100 action points; an unparseable one gives 0.
            float ap = 100;
            if (null != parameters && parameters.Length > 0)
            {
                float.TryParse(parameters[0], out ap);
            }

            HeroTeamComponent.Current.CurrentActionPoint = ap;
            return true;
        }

        [GmMethod("EnableInvincible")]
        public bool GMEnableInvincible(string[] parameters)
        {
            bool enable = true;
            if (null != parameters && parameters.Length > 0)
            {
                // Accepts "true"/"false" first, then falls back to an integer where any positive
                // value enables, e.g. "1" enables and "0" disables. Text that is neither leaves
                // enable false, since the failed bool.TryParse already wrote false and the failed
                // int.TryParse does not change it.
                if (!bool.TryParse(parameters[0], out enable))
                {
                    int value = 1;
                    if (int.TryParse(parameters[0], out value))
                    {
                        enable = (0 < value);
                    }
                }
            }

            HeroTeamComponent.Current.IsInvicible = enable;

            return true;
        }

        [GmMethod("ResetGemCDByType")]
        public bool GMResetGemCDByType(string[] parameters)
        {
            if (null != parameters && parameters.Length > 0)
            {
                int type = 0;
                // An unparseable type leaves 0, so the reset is still sent with type 0.
                int.TryParse(parameters[0], out type);

                GameObject go = GameObject.Find("GemPool");
                if (null != go)
                {
                    GemPoolComponent gemPoolComp = go.GetComponent<GemPoolComponent>();
                    if (null != gemPoolComp)
                    {
                        gemPoolComp.ResetGemByType(type);
                        return true;
                    }
                }
            }
            return false;
        }

        [GmMethod("HealTeam")]
        public bool HealTeam(string[] parameters)
        {
            if (parameters.Length > 0)
            {
                // Heals by parameters[0] (int.Parse throws on non-integers) or by 100 when none is
                // given.
                HeroTeamComponent.Current.CurrentHP += int.Parse(parameters[0]);
            }
            else
            {
                HeroTeamComponent.Current.CurrentHP += 100;
            }

            // The sum is clamped to 0..TotalHP, e.g. HP 950 of 1000 healed by 100 gives 1050,
            // stored as 1000.
            HeroTeamComponent.Current.CurrentHP = Mathf.Clamp(HeroTeamComponent.Current.CurrentHP, 0, HeroTeamComponent.Current.TotalHP);

            return true;
        }

        [GmMethod("AttackAllEnemy")]
        public bool AttackAllEnemy(string[] parameters)
        {
            if (parameters.Length < 1)
            {
                Debug.LogWarning("Error on AttackAllEnemy : no damage amount passed in");
                return false;
            }

            int damage_amount = int.Parse(parameters[0]);
            // All monsters take the damage first; removal runs as a separate pass, so the list is
            // not changed while ForEach walks it.
            MonsterTeamComponent.Current.ForEach((monster) =>
            {
                MonsterComponent mc = monster.GetComponent<MonsterComponent>();
                if (null != mc)
                {
                    mc.CurrentHP -= damage_amount;
                }
            });

            //remove die monsters
            MonsterTeamComponent.Current.MonsterList.RemoveAll((monster) =>
            {
                MonsterComponent mc = monster.GetComponent<MonsterComponent>();
                if (null != mc && mc.CurrentHP <= 0)
                {
                    GameObject.DestroyImmediate(monster);
                    return true;
                }
                return false;
            });

            return true;
        }

        [GmMethod("SpeedUpHeroATB")]
        public bool SpeedUpHeroATB(string[] parameters)
        {
            return true;
        }


        [GmMethod("Stun")]
        public bool GMStun(string[] parameters)
        {
            return true;
        }

        [GmMethod("PlayMonsterAttackEffect")]
        public bool PlayMonsterAttackEffect(string[] parameters)
        {
            GameObject mainCameraGo = GameObject.Find("Main Camera");
            if (null != mainCameraGo)
            {
                PlayMakerFSM fsm = mainCameraGo.GetComponent<PlayMakerFSM>();
                if (null != fsm)
                {
                    fsm.SendEvent("TriggerShake");
                }
            }

            // The result depends only on DamageEffect being found; the camera shake is best effort
            // and does not change it.
            GameObject damageEffectGo = GameObject.Find("DamageEffect");
            if (null != damageEffectGo)
            {
                PlayMakerFSM fsm = damageEffectGo.GetComponent<PlayMakerFSM>();
                if (null != fsm)
                {
                    fsm.SendEvent("Start");
                }
                return true;
            }

            return false;
        }

        [GmMethod("HeroCast")]
        public bool HeroCast(string[] parameters)
        {
            // Expected form is [skillName, heroIndex, ...], with at least three entries;
            // parameters[0] is matched against the hero's child names by CastSkill.
            if (parameters.Length >= 3)
            {
                int heroIndex = 0;
                if (int.TryParse(parameters[1], out heroIndex))
                {
                    return CastSkill(
                        HeroTeamComponent.Current.GetHeroByIndex(heroIndex),
                            parameters);
                }
            }
            return false;
        }

        [GmMethod("MonsterCast")]
        public bool MonsterCast(string[] parameters)
        {
            // Same form as HeroCast but needs only two entries, [skillName, monsterIndex].
            if (parameters.Length >= 2)
            {
                int monsterIndex = 0;
                if (int.TryParse(parameters[1], out monsterIndex))
                {
                    return CastSkill(
                        MonsterTeamComponent.Current.GetMonsterByIndex(monsterIndex),
                            parameters);
                }
            }
            return false;
        }

        [GmMethod("RemoveMonsterBuff")]
        public bool RemoveMonsterBuff(string[] parameters)
        {
            // Returns true even when fewer than two parameters are given or the index does not
            // parse.
            if (parameters.Length >= 2)
            {
                int heroIndex = 0;
                if (int.TryParse(parameters[1], out heroIndex))
                {
                    return CastSkill(
                        HeroTeamComponent.Current.GetHeroByIndex(heroIndex),
                             parameters);
                }
            }
            return true;
        }


        /// <summary>
        /// Searches the caster's direct children for one whose name equals parameter[0]
        /// (case-sensitive String.Compare), hands it the array itself rather than a copy, and sends
        /// "Execute". A matching child without a parser or FSM does not stop the search; true is
        /// returned at the first child that has both.
        /// </summary>
        private bool CastSkill(GameObject caster, string[] parameter)
        {
            if (null != caster && null != parameter && parameter.Length > 0)
            {
                foreach (Transform child in caster.transform)
                {
                    if (String.Compare(child.gameObject.name, parameter[0]) == 0)
                    {
                        ParameterParserComponent parser = child.gameObject.GetComponent<ParameterParserComponent>();
                        if (null != parser)
                        {
                            parser.Parameters = parameter;

                            PlayMakerFSM fsm = child.gameObject.GetComponent<PlayMakerFSM>();
                            if (null != fsm)
                            {
                                fsm.SendEvent("Execute");
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        [GmMethod("PlayEffect")]
        public bool PlayEffect(string[] parameters)
        {
            // parameters[0] is the effect name and parameters[1] the monster index, e.g.
            // ["Hit","0"] spawns Hit on the first monster.
            if (parameters.Length > 1)
            {
                int monsterIndex = 0;
                if (int.TryParse(parameters[1], out monsterIndex))
                {
                    GameObject go = BattleEffectManager.Instance.SpawnEffectByName(parameters[0]);
                    if (null != go)
                    {
                        GameObject target = MonsterTeamComponent.Current.GetMonsterByIndex(monsterIndex);
                        if (null != target)
                        {
                            Vector3 pos = target.transform.position;
                            // Depth is forced to 0 so the effect sits on the z = 0 plane
                            // regardless of the monster's depth.
                            pos.z = 0;
                            go.transform.localPosition = pos;
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
