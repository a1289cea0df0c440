using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// One basic skill of a hero ability, a team skill or a monster skill: the cast component or
    /// prefab that runs it (SkillPrefabName), its level arguments and its effects. ObjectName is
    /// the name of the skill object made for it under the caster. A copy of it travels with every
    /// buff it applies, so it is saved with the recovery data.
    /// </summary>
    [Serializable]
    public class BasicSkillInfo
    {
        public string SkillPrefabName = string.Empty;

        public string ObjectName = string.Empty;

        public string IconName = string.Empty;

        public string EffectName = string.Empty;

        public int SoundID;

        public bool IsBuff;

        public int BuffType;

        public string BuffIconName = string.Empty;

        public string BuffEffectName = string.Empty;

        public int BuffSoundID;

        public List<string> Parameters = new List<string>();

        private static int m_SerialID = 0;

        /// <summary>
        /// A new number on every read, so two skill objects of the same prefab get distinct names,
        /// e.g. "HSAttack_01" and "HSAttack_02".
        /// </summary>
        public static int SerialID
        {
            get { return ++m_SerialID; }
        }
    }
}
