using System;

namespace GalriVo.Inverse
{
    /// <summary>
    /// One difficulty of a level, from the level content: whether it can be chosen and the
    /// percent the enemies' HP and power are scaled by (150 makes 1000 HP into 1500).
    /// </summary>
    [Serializable]
    public class DifficultyInfo
    {
        public bool Enabled;

        public float HPValueTimes = 100f;

        public float PowerValueTimes = 100f;

        public DifficultyInfo(LevelContent.DifficultData data)
        {
            if (null != data)
            {
                Enabled = data.enable;
                HPValueTimes = data.enemyHPValue;
                PowerValueTimes = data.enemyPowerValue;
            }
        }

        protected DifficultyInfo(DifficultyInfo rhs)
        {
            Enabled = rhs.Enabled;
            HPValueTimes = rhs.HPValueTimes;
            PowerValueTimes = rhs.PowerValueTimes;
        }

        public DifficultyInfo Clone()
        {
            return new DifficultyInfo(this);
        }
    }
}
