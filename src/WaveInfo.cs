/*
 * Holds the data for one wave: an ID, an effect name, background names and the monsters to place.
 * Each Monster reads its ID, serial number, position ratios, layer and health-bar offset from the
 * wave-enemy property it wraps. Clone on either class builds a copy whose lists are new, so adding
 * to or removing from a cloned wave's lists leaves the source wave untouched. A wave clone also
 * clones every monster in it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// 波次信息
    /// </summary>
    public class WaveInfo
    {
        /// <summary>
        /// 波次泡泡信息
        /// </summary>
        public class Monster
        {
            /// <summary>
            /// The property is kept as given, and each read-only property below reads from it on
            /// every access.
            /// </summary>
            public Monster(LevelContent.PatternProperty.WaveEnemyProperty monsterProperty)
            {
                m_MonsterProperty = monsterProperty;
            }

            /// <summary>
            /// Takes the wrapped property and the spine offsets from rhs. The drop list is a new
            /// list holding the same entries, so the entries themselves are shared with rhs.
            /// </summary>
            public Monster(Monster rhs)
            {
                m_MonsterProperty = rhs.m_MonsterProperty;
                SpineOffsetX = rhs.SpineOffsetX;
                SpineOffsetY = rhs.SpineOffsetY;
                SpineOffsetZ = rhs.SpineOffsetZ;
                MonsterDropList = new List<DifficultyDropMapSchema>(rhs.MonsterDropList);
            }

            public LevelContent.PatternProperty.WaveEnemyProperty Property
            {
                get { return m_MonsterProperty; }
            }

            public int ID
            {
                get { return m_MonsterProperty.id; }
            }
            public int SerialID
            {
                get { return m_MonsterProperty.sn; }
            }
            public float PositionXRatio
            {
                get { return m_MonsterProperty.x; }
            }
            public float PositionYRatio
            {
                get { return m_MonsterProperty.y; }
            }
            public float PositionZRatio
            {
                // Always zero, because the wrapped property supplies no z ratio.
                get { return 0.0f; }
            }
            public bool IsInFront
            {
                // Only layer 1 counts as front, and any other layer value gives false.
                get { return m_MonsterProperty.layer == 1; }
            }
            public float SpineOffsetX = 0.0f;
            public float SpineOffsetY = 0.0f;
            public float SpineOffsetZ = -1.0f;
            public Vector2 UIOffset
            {
                get { return new Vector2(m_MonsterProperty.hpOffsetX, m_MonsterProperty.hpOffsetY); }
            }
            public List<DifficultyDropMapSchema> MonsterDropList = new List<DifficultyDropMapSchema>();
            private LevelContent.PatternProperty.WaveEnemyProperty m_MonsterProperty;

            public Monster Clone()
            {
                return new Monster(this);
            }
        }

        public uint ID = 0;
        public string EffectName = null;
        /// <summary>
        /// 背景列表
        /// </summary>
        public List<string> BackgroundList;
        /// <summary>
        /// 怪物列表
        /// </summary>
        public List<Monster> MonsterList;

        /// <summary>
        /// Starts both lists empty so callers can add to them without null checks.
        /// </summary>
        public WaveInfo()
        {
            BackgroundList = new List<string>();
            MonsterList = new List<Monster>();
        }

        public WaveInfo(WaveInfo rhs)
        {
            ID = rhs.ID;
            EffectName = rhs.EffectName;

            BackgroundList = new List<string>(rhs.BackgroundList);

            MonsterList = new List<Monster>();
            foreach (var item in rhs.MonsterList)
            {
                MonsterList.Add(item.Clone());
            }
        }

        public WaveInfo Clone()
        {
            return new WaveInfo(this);
        }
    }
}
