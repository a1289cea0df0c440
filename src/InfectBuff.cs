/*
 * Copies buffs or debuffs from one object to the other living monsters and then to the object
 * itself. OnEnter passes the infector and the IsBuff flag to the static Apply. Apply gathers the
 * matching BuffDebuffComponents into a shared list and hands each one to
 * BuffDebuffComponent.ApplyBuff for every target.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [Tooltip("Infect buff object to other monsters.")]
    [ActionCategory("GamePlay")]
    public class InfectBuff : FsmStateAction
    {
        [Tooltip("Object who infect buffs.")]
        public FsmGameObject Infector;

        [Tooltip("A flag to determine whether to infect buff or debuff.")]
        public FsmBool IsBuff = false;


        /// <summary>
        /// One list shared by every instance and every Apply call; it is cleared and refilled
        /// whenever Apply gets a target.
        /// </summary>
        protected static List<BuffDebuffComponent> m_BuffDebuffComponentList = new List<BuffDebuffComponent>();

        /// <summary>
        /// Code that runs on entering the state.
        /// </summary>
        public override void OnEnter()
        {
            if (null != Infector && null != Infector.Value
                && null != m_BuffDebuffComponentList)
            {
                Apply(Infector.Value, IsBuff.Value);
            }

            Finish();
        }

        public static void Apply(GameObject target, bool isBuff)
        {
            if (target != null)
            {
                m_BuffDebuffComponentList.Clear();

                BuffDebuffComponent[] buffDebuffComponentArray = target.GetComponents<BuffDebuffComponent>();
                for (int i = 0; i < buffDebuffComponentArray.Length; ++i)
                {
                    // Only components whose IsBuff equals the flag are collected, so one call
                    // spreads either buffs or debuffs, never both.
                    if (buffDebuffComponentArray[i].IsBuff == isBuff)
                    {
                        m_BuffDebuffComponentList.Add(buffDebuffComponentArray[i]);
                    }
                }
            }

            // With no matching components, nothing is applied and the monster list is not read.
            if (m_BuffDebuffComponentList.Count > 0)
            {
                List<GameObject> monsterArray = MonsterTeamComponent.Current.GetAlivedMonsters();
                if (null != monsterArray)
                {
                    for (int i = 0; i < monsterArray.Count; ++i)
                    {
                        GameObject goTarget = monsterArray[i];
                        // Null entries and the infector itself are skipped here; the infector gets
                        // its own components reapplied in the loop below.
                        if (null != goTarget && goTarget != target)
                        {
                            for (int j = 0; j < m_BuffDebuffComponentList.Count; ++j)
                            {
                                BuffDebuffComponent.ApplyBuff(goTarget, m_BuffDebuffComponentList[j]);
                            }
                        }
                    }
                }

                // Infect Infector Self in the last.
                for (int i = 0; i < m_BuffDebuffComponentList.Count; ++i)
                {
                    BuffDebuffComponent.ApplyBuff(target, m_BuffDebuffComponentList[i]);
                }
            }
        }
    }
}
