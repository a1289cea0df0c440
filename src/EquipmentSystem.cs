/*
 * Creates equipment property objects, runs them over data fields and reacts to equip and unequip
 * replies from the server. On first access to Instance, a persistent GameObject hosts the
 * component, whose constructor maps each tagged property class by command name. The instance is
 * then registered with PacketActionManager so Process receives reply groups.
 * GenerateEquipmentPropertyByCommand instantiates classes from that map, and ApplyEquipBuffDebuff
 * feeds one field through every property of an equipment in turn.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace GalriVo.Inverse
{
    public class EquipmentSystem : MonoBehaviour, IPacketProcessable
    {
        protected Dictionary<string, Type> m_EquipmentAttributeClassList;
        /// <summary>
        /// Runs when AddComponent creates the component. It registers every class in
        /// GalriVo.Inverse tagged with EquipmentProperty, keyed by Name; the attribute ID is not
        /// read. Dictionary.Add throws on a repeated Name.
        /// </summary>
        private EquipmentSystem()
        {
            m_EquipmentAttributeClassList = new Dictionary<string, Type>();
            // Only the executing assembly is scanned, so property classes in other assemblies are
            // not registered.
            Type[] typeList = Assembly.GetExecutingAssembly().GetTypes();
            List<Type> stageContentTypes = new List<Type>();
            for(int index = 0; index < typeList.Length; ++index)
            {
                if (typeList[index].IsClass && string.Equals(typeList[index].Namespace, "GalriVo.Inverse"))
                {
                    stageContentTypes.Add(typeList[index]);
                }
            }
            for(int index = 0; index < stageContentTypes.Count; ++index)
            {
                // Passing true also returns tags inherited from a base class, so a class derived
                // from a tagged one brings along the same Name.
                object[] attributes = stageContentTypes[index].GetCustomAttributes(true);
                for(int i = 0; i < attributes.Length; ++i)
                {
                    EquipmentProperty property = attributes[i] as EquipmentProperty;
                    if (property != null)
                    {
                        m_EquipmentAttributeClassList.Add(property.Name, stageContentTypes[index]);
                        // Only the first EquipmentProperty tag found on a class is registered.
                        break;
                    }
                }
            }
        }

    	#region singleton
        static private EquipmentSystem m_Instance = null;
        static public EquipmentSystem Instance
        {
            get
            {
                // The first read builds everything; DontDestroyOnLoad keeps the object across
                // scene loads, so later reads reuse it.
                if (m_Instance == null)
                {
                    GameObject go = new GameObject("EquipmentSystem");
                    m_Instance = go.AddComponent<EquipmentSystem>();
                    ManagerList.Instance.AddInToList(go);
                    DontDestroyOnLoad(go);
                    PacketActionManager.Instance.Register(m_Instance);
                }
                return m_Instance;
            }
        }
        #endregion

        #region ipacketprocessable
        public int Priority { get { return PacketActionManager.Process_Priority_DEFAULT; } }
        public void Process(ServerRepliedPacketGroup group)
        {
            // A null group, or one with no equipment replies, is ignored.
            if (group != null && group.ReplyEquipmentPackets.Count > 0)
            {
                foreach (EquipmentPacketInterface packet in group.ReplyEquipmentPackets)
                {
                    // With a hero, an unequip reply equips nothing and an equip reply equips the
                    // packet's equipment; other packet kinds do nothing.
                    HeroInfo prevHero = packet.GetHero();
                    if (prevHero != null)
                    {
                        if (packet is ReplyUnequipment)
                        {
                            prevHero.DoEquip(null);
                        }
                        else if (packet is ReplyEquipment)
                        {
                            prevHero.DoEquip(packet.GetEquipment());
                        }
                    }
                    else 
                    {
                        // Without a hero, only an unequip reply acts, clearing the equipment's
                        // Owner; an equip reply is ignored.
                        EquipmentInfo equip = packet.GetEquipment();
                        if (equip != null)
                        {
                            if (packet is ReplyUnequipment)
                            {
                                equip.Owner = null;
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region Equipment Generation
        public BaseDataField ApplyEquipBuffDebuff(BaseDataField inputField, EquipmentInfo equipmentInfo)
        {
            // A null equipment returns the field unchanged. Otherwise each property receives the
            // previous one's result: the equipment's own properties first, then each enchant's in
            // order. Example: an HP field passes through AddHP, which changes it, then AddPower,
            // which returns it as is.
            if (equipmentInfo != null)
            {
                foreach(EquipmentProperty property in equipmentInfo.FieldPropertyList)
                {
                    inputField = property.Apply(inputField);
                }
                foreach(EquipmentInfo.EnchantInfo enchantInfo in equipmentInfo.EnchantInfoList)
                {
                    foreach(EquipmentProperty property in enchantInfo.FieldPropertyList)
                    {
                        inputField = property.Apply(inputField);
                    }
                }
            }
            return inputField;
        }
        public EquipmentProperty GenerateEquipmentPropertyByID(int id)
        {
            string command = string.Empty;
            // The first ability with a matching id supplies the command; with no match the command
            // stays empty and the result is null.
            foreach (BasicEquipmentContent.EquipmentAbility data in ContentManager.Instance.GetBasicEquipmentContent().abilityList)
            {
                if (data.id == id)
                {
                    command = data.command;
                    break;
                }
            }
            return GenerateEquipmentPropertyByCommand(command);
        }
        public EquipmentProperty GenerateEquipmentPropertyByCommand(string command)
        {
            if (!string.IsNullOrEmpty(command))
            {
                Type type = null;
                // Lookup is by exact, case-sensitive Name, so "AddHP" creates a new
                // EquipmentAddHPProperty whose Amount stays 0 until ParseParameters runs.
                if (m_EquipmentAttributeClassList.TryGetValue(command, out type))
                {
                    EquipmentProperty attribute = Activator.CreateInstance(type) as EquipmentProperty;
                    return attribute;
                }
            }
            return null;
        }
        #endregion
    }
}
