using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The level being fought, on the "CurrentLevel" object: a copy of the level built by
    /// LevelSystem and the walk through its waves. CurrentWaveIndex is the index of the next wave
    /// to set up, which is also the 1-based number of the wave in play once it is set up: with 3
    /// waves it reads 0 before the first, 1 during the first and 3 during the last.
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/LevelComponent")]
    public class LevelComponent : MonoBehaviour
    {
        /// <summary>
        /// The object that holds the wave's monsters (WaveComponent); made as a child when none is
        /// assigned.
        /// </summary>
        [SerializeField]
        protected GameObject m_CurrentWave;

        /// <summary>
        /// The wave banner, played as each wave starts.
        /// </summary>
        [SerializeField]
        protected WavePanelComponent m_WavePanel;

        protected LevelInfo m_LevelInfo;

        protected int m_CurrentWaveIndex = 0;

        public int CurrentWaveIndex
        {
            get { return m_CurrentWaveIndex; }
            set { m_CurrentWaveIndex = value; }
        }

        public GameObject CurrentWave
        {
            get
            {
                if (null == m_CurrentWave)
                {
                    WaveComponent wave = gameObject.GetComponentInChildren<WaveComponent>();
                    if (null == wave)
                    {
                        GameObject waveObject = new GameObject("CurrentWave");
                        waveObject.transform.SetParent(transform, false);
                        wave = waveObject.AddComponent<WaveComponent>();
                    }
                    m_CurrentWave = wave.gameObject;
                }
                return m_CurrentWave;
            }
        }

        public int TotalWaveCount
        {
            get
            {
                if (null != m_LevelInfo && null != m_LevelInfo.WaveList)
                {
                    return m_LevelInfo.WaveList.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// Takes the level to fight and starts at its start wave; no wave is set up yet.
        /// </summary>
        public bool SetupLevel(LevelInfo levelInfo)
        {
            m_LevelInfo = levelInfo;
            m_CurrentWaveIndex = null != levelInfo ? Mathf.Max(0, levelInfo.StartWaveIndex) : 0;

            // The monster team records its kills per wave of this level.
            if (null != MonsterTeamComponent.Current && null == MonsterTeamComponent.Current.CurrentLevelComponent)
            {
                MonsterTeamComponent.Current.CurrentLevelComponent = this;
            }
            return null != levelInfo;
        }

        /// <summary>
        /// 1 for the boss wave (the last wave of a level with a boss), 0 for the others.
        /// </summary>
        public int GetWaveType()
        {
            if (null != m_LevelInfo && m_LevelInfo.HasBoss
                && TotalWaveCount > 0 && m_CurrentWaveIndex >= TotalWaveCount)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Sets up the wave at CurrentWaveIndex and moves the index on; false when the level has no
        /// wave left, which means it is cleared.
        /// </summary>
        public bool SetupNextWave()
        {
            if (null == m_LevelInfo || null == m_LevelInfo.WaveList
                || m_CurrentWaveIndex < 0 || m_CurrentWaveIndex >= TotalWaveCount)
            {
                return false;
            }

            WaveComponent wave = CurrentWave.GetComponent<WaveComponent>();
            if (null == wave)
            {
                return false;
            }

            // The index moves first, so while the wave is set up and fought it already counts
            // this wave, as the kill records and the banner expect.
            WaveInfo waveInfo = m_LevelInfo.WaveList[m_CurrentWaveIndex];
            ++m_CurrentWaveIndex;
            wave.SetupWave(waveInfo);

            if (null != m_WavePanel)
            {
                m_WavePanel.PlayAnimation();
            }
            return true;
        }
    }
}
