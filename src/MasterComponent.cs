using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// A monster whose look depends on which of its linked child monsters are still alive. Each
    /// child stands for bit (SerialID &amp; 31) of a mask; SkinTable maps a mask to a skin name, e.g.
    /// children 1 and 2 alive give mask 6, and only child 1 alive gives 2.
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/MasterComponent")]
    public class MasterComponent : MonoBehaviour
    {
        public List<MonsterComponent> Children = new List<MonsterComponent>();

        public Dictionary<int, string> SkinTable = new Dictionary<int, string>();

        /// <summary>
        /// Finds an already linked child by serial ID and gives its mask bit.
        /// </summary>
        public bool TryGetChild(int serialID, out GameObject child, out int mask)
        {
            child = null;
            mask = 0;
            for (int i = 0; i < Children.Count; i++)
            {
                if (null != Children[i] && Children[i].SerialID == serialID)
                {
                    child = Children[i].gameObject;
                    mask = 1 << (serialID & 31);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The mask of the children still in play: active and above 0 HP.
        /// </summary>
        protected int GetAliveChildrenMask()
        {
            int mask = 0;
            for (int i = 0; i < Children.Count; i++)
            {
                MonsterComponent child = Children[i];
                if (null != child && child.gameObject.activeSelf && child.CurrentHP > 0f)
                {
                    mask |= 1 << (child.SerialID & 31);
                }
            }
            return mask;
        }

        /// <summary>
        /// Puts on the skin listed for the living children; with no entry for that mask the skin
        /// stays as it is.
        /// </summary>
        public void UpdateSkin()
        {
            string skinName;
            if (null != SkinTable && SkinTable.TryGetValue(GetAliveChildrenMask(), out skinName)
                && !string.IsNullOrEmpty(skinName))
            {
                MonsterComponent monster = gameObject.GetComponent<MonsterComponent>();
                if (null != monster)
                {
                    monster.ChangeSkin(skinName);
                }
            }
        }
    }
}
