/*
 * Holds a skill's visual and sound data, filled from a SkillEffectProperty, with effect IDs
 * resolved to names through ContentManager. Load overwrites the skill and buff groups only when
 * their flags are set, so unset groups keep earlier values unless Reset runs first.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class SkillEffect
    {
        public string SkillEffectName;
        public int SkillSoundID;
        public string BuffEffectName;
        public int BuffSoundID;
        public int BuffImageID;
        public int BuffMode;

        public SkillEffect()
        {
            Reset();
        }

        public void Load(SkillEffectProperty effect)
        {
            if(effect == null)
            {
                // A null property leaves every field unchanged.
                return;
            }

            if(effect.isSetSkill)
            {
                SkillEffectName = ContentManager.Instance.GetSkillEffectName(effect.skillEffectID);
                SkillSoundID = effect.skillSoundID;
            }

            if(effect.isSetBuff)
            {
                BuffEffectName = ContentManager.Instance.GetSkillEffectName(effect.buffEffectID);
                BuffSoundID = effect.buffSoundID;
                BuffImageID = effect.buffImageID;
            }
            // Copied even when isSetBuff is false, so the default mode of 1 can be replaced.
            BuffMode = effect.buffMode;
        }

        public void Reset()
        {
            SkillEffectName = string.Empty;
            SkillSoundID = 0;
            BuffEffectName = string.Empty;
            BuffSoundID = 0;
            BuffImageID = 0;
            BuffMode = 1;
        }
    }
}
