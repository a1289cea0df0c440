using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Base of the add-ons put on a skill object to fire its skill once more on their own terms,
    /// e.g. DelayedTriggerAddonComponent after a delay. Trigger runs the object's cast component
    /// again with the parameters of its last cast; a skill object with only an FSM gets its
    /// "Execute" event instead.
    /// </summary>
    public class AddonSkillComponent : MonoBehaviour
    {
        public void Trigger()
        {
            BaseSkillCastComponent castComponent = gameObject.GetComponent<BaseSkillCastComponent>();
            if (null != castComponent)
            {
                castComponent.Execute();
                return;
            }

            PlayMakerFSM fsm = gameObject.GetComponent<PlayMakerFSM>();
            if (null != fsm)
            {
                fsm.SendEvent("Execute");
            }
        }
    }
}
