/*
 * Builds one combat wave from a WaveInfo. It clears the previous monsters, loads the first
 * background image and the atmosphere effect, then creates a MonsterUISet prefab per wave monster
 * under MonsterPanel. Each monster is placed by ratios of the ScenePanel rect and configured with
 * spine data, skills, collider and binding effect. The skeleton for each monster is loaded
 * asynchronously, and bone effects are attached later by a coroutine. After all monsters exist,
 * skin states link masters to children by SerialID. Background and atmosphere are found in Start,
 * so SetupWave needs Start to have run to update them.
 */
using System;
using GalriVo;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/WaveComponent")]
    public class WaveComponent : MonoBehaviour
    {
        public string Name;

        public List<GameObject> MonsterList;

        /// <summary>
        /// Init resets this, and each monster that has a drop at the current difficulty sets it, so
        /// it is true when any monster in the current wave drops something.
        /// </summary>
        public bool HasDrop
        {
            private set;
            get;
        }

        /// <summary>
        /// Returns -1 until a wave has been set up.
        /// </summary>
        public int ID
        {
            get
            {
                if(m_ClonedWaveInfo != null)
                {
                    return (int)m_ClonedWaveInfo.ID;
                }

                return -1;
            }

        }

        /// <summary>
        /// Holds the WaveInfo given to SetupWave; SetupMasterAndSlave later searches its monster
        /// list by SerialID.
        /// </summary>
        protected WaveInfo m_ClonedWaveInfo;

        protected Image m_Background;
        protected GameObject m_Atmosphere;

        private void Awake()
        {
            // Init also runs at the start of SetupWave, so the list exists and HasDrop is reset
            // for every new wave.
            Init();
        }

        private void Init()
        {
            if(MonsterList == null)
            {
                MonsterList = new List<GameObject>();
            }
            HasDrop = false;
        }

        private void Start()
        {
            // Both lookups use scene paths; if either object is missing, the background or
            // atmosphere step is skipped.
            GameObject bg_go = GameObject.Find("ScenePanel/Background");
            if(bg_go != null)
            {
                m_Background = bg_go.GetComponent<Image>();
            }

            m_Atmosphere = GameObject.Find("ScenePanel/Atmosphere");
        }

        private void Update()
        {
        }

        public bool SetupWave(WaveInfo waveInfo)
        {
            Init();

            ClearBackgroundList();
            // The previous wave's monsters are destroyed immediately, before new ones are created,
            // so MonsterList only ever holds the current wave.
            ClearMonsterList();

            if (waveInfo != null)
            {
                m_ClonedWaveInfo = waveInfo;

                if (m_ClonedWaveInfo != null)
                {
                    gameObject.name = "CurrentWave";
                    // Two-digit zero padding: ID 7 gives "Wave07" and ID 12 gives "Wave12".
                    Name = string.Format("Wave{0:00}", m_ClonedWaveInfo.ID);

                    if(m_Background != null && m_ClonedWaveInfo.BackgroundList != null && m_ClonedWaveInfo.BackgroundList.Count > 0)
                    {
                        // Only the first background entry is loaded.
                        ContentResLoadManager.Instance.LoadImage(m_ClonedWaveInfo.BackgroundList[0], m_Background);
                    }

                    SpawnAtmosphereEffect();

                    GameObject scene_panel = GameObject.Find("ScenePanel");
                    GameObject monster_penel = GameObject.Find("MonsterPanel");
                    if (scene_panel != null && monster_penel != null
                        && MonsterList != null && m_ClonedWaveInfo.MonsterList != null)
                    {
                        RectTransform scene_panel_rect_tm = scene_panel.GetComponent<RectTransform>();
                        foreach (WaveInfo.Monster waveMonster in m_ClonedWaveInfo.MonsterList)
                        {
                            SetupMonster(scene_panel_rect_tm, monster_penel, waveMonster);
                        }

                        // This runs after every monster exists, because skin links refer to other
                        // monsters of the same wave by SerialID.
                        SetupMasterAndSlave();
                    }
                }

                // The static callback fires once and is then cleared, so each subscription covers
                // only the next successful setup; it does not fire when waveInfo is null.
                if(OnAfterWaveSetupDelegator != null)
                {
                    OnAfterWaveSetupDelegator();
                    OnAfterWaveSetupDelegator = null;
                }

                return true;
            }

            // Returns false only for a null waveInfo; a wave that spawns no monsters still returns
            // true.
            return false;
        }

        private bool IsTheSkillAlreadyAdded(MonsterSkillInfo skillInfo, GameObject monster)
        {
            if(skillInfo != null && null != monster)
            {
                // A skill counts as present when the monster has a direct child whose name equals
                // the skill's name.
                return null == monster.transform.Find(skillInfo.Name) ? false : true;
            }

            return false;
        }

        protected void ClearBackgroundList()
        {
            // Does nothing.
            return;
        }

        protected void ClearMonsterList()
        {
            if (MonsterList != null)
            {
                foreach (GameObject gameObject in MonsterList)
                {
                    // Monsters that were already destroyed elsewhere appear as null entries here;
                    // the list is emptied afterwards in either case.
                    GameObject.DestroyImmediate(gameObject);
                }

                MonsterList.Clear();
            }

            return;
        }

        protected bool SetupMonster(RectTransform scenePanelRectTM, GameObject monsterPanel, WaveInfo.Monster waveMonster)
        {
            if (scenePanelRectTM != null && monsterPanel != null && waveMonster != null)
            {
                MonsterInfo monster_info = MonsterSystem.Instance.GetMonsterByID(waveMonster.ID);
                // The shared MonsterUISet prefab is instantiated for every monster and then
                // customised by the steps below.
                GameObject monster_gameobject = (GameObject)Instantiate(Resources.Load(string.Format("{0}{1}", PathConfig.GAMEPLAY_PREFABS_PATH, "MonsterUISet")));
                if (monster_info != null && monster_gameobject != null)
                {
                    if (waveMonster.MonsterDropList != null)
                    {
                        int index = 0;
                        // Drop entries are written onto the MonsterInfo by position, starting at
                        // index 0. This happens before that info is cloned for the component, so
                        // the clone carries them.
                        foreach (DifficultyDropMapSchema dropMapSchema in waveMonster.MonsterDropList)
                        {
                            monster_info.SetDropByIndex(index, dropMapSchema);
                            index++;
                        }
                    }
                    HasDrop |= monster_info.HasDrop(LevelSystem.Instance.IntDifficulty);

                    MonsterComponent monsterComponent = monster_gameobject.GetComponent("MonsterComponent") as MonsterComponent;
                    if (monsterComponent != null)
                    {
                        monsterComponent.SetupMonster(monster_info.Clone());
                        monsterComponent.SerialID = waveMonster.SerialID;
                        monsterComponent.AdjustUIOffset(waveMonster.UIOffset);
                    }

                    Vector3 parentScale = Vector3.one;
                    if (monsterPanel != null)
                    {
                        // Parenting happens first, so the local position and scale set below are
                        // relative to MonsterPanel.
                        monster_gameobject.transform.SetParent(monsterPanel.transform);

                        RectTransform monsterPanelRectTM = monsterPanel.GetComponent<RectTransform>();
                        if (monsterPanelRectTM != null)
                        {
                            parentScale = monsterPanelRectTM.localScale;
                        }
                    }

                    // Monsters marked as in front sit one unit closer along z (-1 instead of 0).
                    float zOffset = waveMonster.IsInFront ? -1 : 0;

                    if (scenePanelRectTM != null)
                    {
                        // The ratios are fractions of the ScenePanel size, divided by
                        // MonsterPanel's scale to undo that scaling. Example: width 1920,
                        // PositionXRatio 0.25, panel scale 0.5 gives 1920 * 0.25 / 0.5 = 960 local
                        // units.
                        monster_gameobject.transform.localPosition = new Vector3(scenePanelRectTM.rect.width * waveMonster.PositionXRatio / (parentScale.x),
                                                                                 scenePanelRectTM.rect.height * waveMonster.PositionYRatio / (parentScale.y), zOffset);
                    }
                    else
                    {
                        monster_gameobject.transform.localPosition = new Vector3(0, 0, zOffset);
                    }

                    // The scale is reset after parenting, so the prefab keeps unit scale relative
                    // to the panel.
                    monster_gameobject.transform.localScale = Vector3.one;

                    // These run in this order after placement: spine setup, then skills, collider
                    // size and binding effect.
                    SetupMonsterSpineData(monster_gameobject, waveMonster, monster_info);
                    SetupMonsterSkillInfo(monster_gameobject, monster_info);
                    SetupMonsterColliderSize(monster_gameobject, monster_info);
                    SetupMonsterBindingEffect(monster_gameobject, monster_info);

                    // Only fully built monsters are listed; the method returns false when inputs
                    // are null or the monster info or prefab is missing.
                    MonsterList.Add(monster_gameobject);

                    return true;
                }
            }

            return false;
        }

        protected bool SetupMonsterSpineData(GameObject monster, WaveInfo.Monster waveMonster, MonsterInfo monsterInfo)
        {
            if (monster != null && waveMonster != null && monsterInfo != null)
            {
                //Scale
                Transform spine_monster = monster.transform.Find("Monster");
                if(spine_monster != null)
                {
                    // The info's Scale multiplies the prefab's existing x and y scale, for example
                    // 2 * 1.5 = 3, while z is set to 1.
                    Vector3 local_scale = new Vector3(monsterInfo.Scale * spine_monster.transform.localScale.x, monsterInfo.Scale * spine_monster.transform.localScale.y, 1);
                    spine_monster.transform.localScale = local_scale;

                    //Offset
                    Vector3 oldPos = spine_monster.transform.localPosition;
                    // The x and y offsets are added to the prefab's position, but z is replaced by
                    // SpineOffsetZ.
                    spine_monster.transform.localPosition = new Vector3(waveMonster.SpineOffsetX + oldPos.x, waveMonster.SpineOffsetY + oldPos.y, waveMonster.SpineOffsetZ);

                    //材质默认透明
                    MeshRenderer mr = spine_monster.GetComponent<MeshRenderer>();
                    if (null != mr)
                    {
                        Color c = mr.material.color;
                        c.a = 0;
                        mr.sharedMaterial.color = c;
                    }

                    // The skeleton is only requested when the "Monster" child exists; the method
                    // still returns true otherwise.
                    SetupMonsterSpineSkeletonData(monster, waveMonster, monsterInfo);
                }
                return true;
            }

            return false;
        }

        protected bool SetupMonsterSpineSkeletonData(GameObject monster, WaveInfo.Monster waveMonster, MonsterInfo monsterInfo)
        {
            if (monster != null && monsterInfo != null)
            {
                Transform spine_monster = monster.transform.Find("Monster");
                
                int resId = ContentManager.Instance.GetIDFromSpineName(monsterInfo.SkeletonData);
                // An ID of 0 means no spine resource was found, so nothing is loaded, yet the
                // method returns true.
                if (resId != 0)
                {
                    string resName = ContentManager.Instance.GetSpineResourceName(resId);
                    // Everything inside this callback runs when the loader delivers the resource,
                    // possibly after SetupWave has returned.
                    ContentResLoadManager.Instance.Load(resName, (resource =>
                    {
                        GameObject prefab = resource.GetData<GameObject>();
                        if (null != prefab)
                        {
                            GameObject instance = GameObject.Instantiate<GameObject>(prefab);
                            if (null != instance)
                            {
                                // Passing false keeps the skeleton's local transform from its
                                // prefab under the "Monster" child.
                                instance.transform.SetParent(spine_monster, false);
                                instance.gameObject.AddComponent<SpineTargetPointComponent>();

                                SpineAnimationController ctrl = instance.gameObject.AddComponent<SpineAnimationController>();
                                if (null != ctrl)
                                {
                                    Color color = ctrl.SkeletonColor;
                                    // The skeleton starts with alpha 0, in the same way as the
                                    // placeholder renderer above.
                                    color.a = 0;
                                    ctrl.SkeletonColor = color;
                                }
                            }

                            MonsterComponent m = monster.GetComponent<MonsterComponent>();
                            if (null != m)
                            {
                                // The idle animation starts only once the skeleton instance has
                                // been attached.
                                m.RunAnimation("idle");
                            }

                            Transform shadow = monster.transform.FindChild("Shadow");
                            if (null != shadow)
                            {
                                shadow.gameObject.SetActive(true);
                                ShadowComponent sc = shadow.gameObject.GetComponent<ShadowComponent>();
                                if (null != sc && null != instance)
                                {
                                    // The shadow is activated even if instantiation failed, but it
                                    // is linked to a SkeletonRenderer only when an instance
                                    // exists.
                                    sc.Init(instance.GetComponent<SkeletonRenderer>());
                                }
                            }

                            // The coroutine runs on this WaveComponent, not on the monster.
                            StartCoroutine(AttachSpineEffect(monster, waveMonster, monsterInfo));
                        }
                    }
                    ));
                }

                return true;
            }

            return false;
        }

        private System.Collections.IEnumerator AttachSpineEffect(GameObject monster, WaveInfo.Monster waveMonster, MonsterInfo monsterInfo)
        {
            // Effects wait for the next fixed update rather than attaching in the load callback
            // itself.
            yield return new WaitForFixedUpdate();
            // The wave entry's effect states are attached first, then those listed in the monster
            // info.
            for (int state_i = 0; state_i < waveMonster.Property.effectState.Count; state_i++)
            {
                LevelContent.PatternProperty.WaveEnemyProperty.EffectState effect = waveMonster.Property.effectState[state_i];
                AttachEffect(monster, effect.effect, effect.bone, new Vector2(effect.offsetX, effect.offsetY));
            }
            if (null != monsterInfo)
            {
                //走怪物info里的effect的list
                List<UnitContent.UnitBoneEffect> bone_effect_list = monsterInfo.BoneEffectList;
                if (null != bone_effect_list && bone_effect_list.Count > 0)
                {
                    for (int state_i = 0; state_i < bone_effect_list.Count; state_i++)
                    {
                        UnitContent.UnitBoneEffect bone_effect = bone_effect_list[state_i];
                        AttachEffect(monster, bone_effect.effect, bone_effect.bone, new Vector2(bone_effect.offsetX, bone_effect.offsetY));
                    }
                }
            }
        }

        private void AttachEffect(GameObject monster, string effect, string bone, Vector2 offset)
        {
            // The prefab path is EffectFolder plus the effect name; a missing prefab is skipped
            // without error.
            GameObject prefab = UnityEngine.Resources.Load<GameObject>(EffectFolder + effect);
            if (null != prefab)
            {
                GameObject instance = GameObject.Instantiate<GameObject>(prefab);
                if (null != instance)
                {
                    instance.transform.SetParent(monster.transform);
                    instance.transform.localScale = Vector3.one;
                    instance.transform.localPosition = Vector3.zero;
                    // The binder follows the named bone of the first SkeletonRenderer found in the
                    // monster's hierarchy, shifted by the offset.
                    SpineBoneBinderComponent sbbc = instance.AddComponent<SpineBoneBinderComponent>();
                    sbbc.SpineObject = monster.GetComponentInChildren<SkeletonRenderer>();
                    sbbc.PositionOffset = offset;
                    sbbc.BindingBoneName = bone;
                }
            }
        }

        /// <summary>
        /// This is public and static, so changing it redirects effect loading for every wave.
        /// </summary>
        public static string EffectFolder = "Effects/";

        protected bool SetupMonsterSkillInfo(GameObject monster, MonsterInfo monsterInfo)
        {
            if (monsterInfo != null)
            {
                // The skill terms depend on the current difficulty.
                List<MonsterSkillTerms> skillTermsList = monsterInfo.GetSkillTermsList(LevelSystem.Instance.IntDifficulty);
                if (skillTermsList != null)
                {
                    foreach (MonsterSkillTerms skillTerms in skillTermsList)
                    {
                        for(int index = 0; index < skillTerms.SkillInfoCount; index++)
                        {
                            MonsterSkillInfo skillInfo = skillTerms.GetSkillInfo(index);
                            if(!IsTheSkillAlreadyAdded(skillInfo, monster))
                            {
                                foreach(BasicSkillInfo basicSkillInfo in skillInfo.BasicSkillInfoList)
                                {
                                    UnityEngine.Object comp_prefab = null;

                                    //Generally speaking, monster skill is a component of monsters, therefore, we should first check-out
                                    // whether the skill is a component. 
                                    System.Type comp_type = System.Type.GetType("GalriVo.Inverse." + basicSkillInfo.SkillPrefabName + "Component");
                                    if (null != comp_type)
                                    {
                                        comp_prefab = Resources.Load(string.Format("{0}{1}", PathConfig.GAMEPLAY_PREFABS_PATH, "SkillCastFlow"));
                                    }
                                    else
                                    {
                                        //otherwise the skill is a general prefab within monsterskills folder
                                        comp_prefab = Resources.Load(string.Format("{0}{1}", PathConfig.MONSTER_SKILLS_PATH, basicSkillInfo.SkillPrefabName));
                                    }

                                    if (null != comp_prefab)
                                    {
                                        GameObject monsterSkill = (GameObject)Instantiate(comp_prefab);
                                        if (monsterSkill != null)
                                        {
                                            if (comp_type != null)
                                            {
                                                monsterSkill.AddComponent(comp_type);
                                            }
                                            // The instance is named after the prefab name and
                                            // parented directly under the monster.
                                            monsterSkill.name = basicSkillInfo.SkillPrefabName;
                                            monsterSkill.transform.SetParent(monster.transform);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Returns true whenever a term list exists, even if no skill object was
                    // created.
                    return true;
                }
            }

            return false;
        }

        protected bool SetupMonsterColliderSize(GameObject monster, MonsterInfo monsterInfo)
        {
            // A Width or Height of -1 leaves the prefab's collider unchanged and returns false.
            if(monster != null && monsterInfo != null && monsterInfo.Width != -1 && monsterInfo.Height != -1)
            {
                //Boxcollider2d
                BoxCollider2D boxCollider = monster.GetComponentInChildren<BoxCollider2D>();
                if (boxCollider != null)
                {
                    // Size and centre come from the info and apply only to the first BoxCollider2D
                    // in the hierarchy.
                    boxCollider.size = new Vector2(monsterInfo.Width, monsterInfo.Height);
                    boxCollider.offset = new Vector2(monsterInfo.CenterX, monsterInfo.CenterY);
                }
                return true;
            }
            return false;
        }

        protected bool SetupMonsterBindingEffect(GameObject monster, MonsterInfo monsterInfo)
        {
            // This step acts only when the info turns binding off; it then disables the first
            // BindEffectComponent. When binding is on it does nothing and returns false.
            if (monster != null && monsterInfo != null && false == monsterInfo.IsUseBindEffect)
            {
                BindEffectComponent bindingComp = monster.GetComponentInChildren<BindEffectComponent>();
                if (bindingComp != null)
                {
                    bindingComp.enabled = false;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// For each monster whose wave entry has skin states, this adds a MasterComponent. It then
        /// builds a SkinTable that maps a bitmask of linked child serial IDs to a skin name, and
        /// applies it with UpdateSkin.
        /// </summary>
        protected void SetupMasterAndSlave()
        {
            foreach (GameObject gameObject in MonsterList)
            {
                MonsterComponent monster_component = gameObject.GetComponent<MonsterComponent>();
                // Monsters are matched to wave entries by SerialID; a monster with no matching
                // entry gets no master setup.
                WaveInfo.Monster waveMonster = m_ClonedWaveInfo.MonsterList.Find(
                    each =>
                    {
                        return each.SerialID == monster_component.SerialID;
                    }
                );
                if(null == waveMonster)
                    continue;

                List<LevelContent.PatternProperty.WaveEnemyProperty.SkinState> skill_state = waveMonster.Property.skinState;
                if(null != skill_state && skill_state.Count > 0)
                {
                    MasterComponent mc = gameObject.AddComponent<MasterComponent>();
                    Dictionary<int, string> dict = new Dictionary<int, string>(skill_state.Count);
                    for(int i = 0; i < skill_state.Count; i++)
                    {
                        int value = 0;
                        for(int j = 0; j < skill_state[i].links.Count; j++)
                        {
                            int mask = -1;
                            GameObject childFound;
                            int id = skill_state[i].links[j];

                            Debug.Log("child id: " + id);

                            // If the master already knows this link, the mask it reports is used.
                            // Otherwise the linked monster is looked up in MonsterList and made a
                            // child of this master.
                            if(!mc.TryGetChild(skill_state[i].links[j], out childFound, out mask))
                            {
                                var monster_found = MonsterList.Find(each_child =>
                                {
                                    MonsterComponent mc_each = each_child.GetComponent<MonsterComponent>();

                                    return mc_each.SerialID == skill_state[i].links[j];
                                });

                                if (null != monster_found)
                                {
                                    ChildComponent child = monster_found.AddComponent<ChildComponent>();
                                    child.Master = mc.gameObject;

                                    MonsterComponent childMonsterComponent = monster_found.GetComponent<MonsterComponent>();

                                    // Each child sets the bit at SerialID & 31. Serial IDs 3 and 5
                                    // give 8 | 32 = 40, and IDs that differ by 32 share a bit.
                                    value |= (1 << (childMonsterComponent.SerialID & 31));

                                    mc.Children.Add(monster_found.GetComponent<MonsterComponent>());
                                }
                            }
                            else
                            {
                                value |= mask;
                            }
                        }

                        Debug.Log("Skin Key: " + value);

                        // Dictionary.Add throws if two skin states produce the same mask, which
                        // happens when they link the same set of children.
                        dict.Add(value, skill_state[i].name);
                    }

                    // UpdateSkin runs only after the whole table is assigned.
                    mc.SkinTable = dict;
                    mc.UpdateSkin();
                }
            }

            return;
        }

        protected void SpawnAtmosphereEffect()
        {
            if (m_Atmosphere != null && m_ClonedWaveInfo != null)
            {
                // Old atmosphere children are removed with Destroy, which takes effect at the end
                // of the frame, so they still exist while the new effect is spawned.
                foreach (Transform child in m_Atmosphere.transform)
                {
                    Destroy(child.gameObject);
                }

                if(!string.IsNullOrEmpty(m_ClonedWaveInfo.EffectName))
                {
                    GameObject gameObject = ObjectSpawnPoolManager.Instance.SpawnObject(string.Format("{0}{1}", PathConfig.ATMOSPHERE_PREFABS_PATH, m_ClonedWaveInfo.EffectName),
                                                                                        Vector3.zero, Quaternion.identity, true);

                    if (gameObject != null)
                    {
                        // The effect is parented keeping its world position, then its local scale
                        // and position are reset, which centres it on the atmosphere node.
                        gameObject.transform.SetParent(m_Atmosphere.transform, true);
                        gameObject.transform.localScale = Vector3.one;
                        gameObject.transform.localPosition = Vector3.zero;
                    }
                }
            }
        }

        public delegate void OnAfterWaveSetup();
        /// <summary>
        /// This static callback is shared by every WaveComponent and is consumed by the next
        /// successful SetupWave.
        /// </summary>
        public static OnAfterWaveSetup OnAfterWaveSetupDelegator;
    }
}
