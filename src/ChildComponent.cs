/*
 * Links an object to a master object and answers questions about it. The master counts as dead
 * when it is unset, has no MonsterComponent, or has a CurrentHP of zero or below. The skin refresh
 * on the master's MasterComponent runs only while that check reports the master alive.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Child component
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/ChildComponent")]
    public class ChildComponent : MonoBehaviour
    {
        public GameObject Master = null;

        private MonsterComponent MasterMonsterComponent
        {
            get
            {
                if (null != Master)
                {
                    return Master.GetComponent<MonsterComponent>();
                }
                return null;
            }
        }

        /// <summary>
        /// Whether the master is dead or missing
        /// </summary>
        public bool IsMasterDie()
        {
            // An unset master and a master without a monster component both read as dead, so
            // ChangeMasterSkin never touches a null Master.
            return null != MasterMonsterComponent ? (MasterMonsterComponent.CurrentHP <= 0) : true;
        }

        /// <summary>
        /// Change master skin
        /// </summary>
        public void ChangeMasterSkin()
        {
            if (false == IsMasterDie())
            {
                MasterComponent master_component = Master.GetComponent<MasterComponent>();
                if (null != master_component)
                {
                    master_component.UpdateSkin();
                }
            }
        }
    }
}
