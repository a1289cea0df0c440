/*
 * Hands the object named by an owner-default reference back to the spawn pool, or destroys it when
 * the pool does not take it, then finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Recycle spawned object
    /// </summary>
    [ActionCategory("GamePlay")]
    [Tooltip("Recycle spawned object")]
    public class RecycleSpawnedObject: FsmStateAction
    {
        /// <summary>
        /// Spawned object to be recycled
        /// </summary>
        [Tooltip("Spawned object to be recycled")]
        public FsmOwnerDefault RecycleObject;

        public RecycleSpawnedObject()
        {
            
        }

        public override void Reset()
        {
            
        }

        public override void OnEnter()
        {
            if (null != RecycleObject)
            {
                // Resolves to the FSM's owner or to a chosen object, depending on how
                // RecycleObject is set.
                GameObject targetObject = Fsm.GetOwnerDefaultTarget(RecycleObject);
                if (null == targetObject)
                {
                    return;
                }
                // A false result means the pool did not accept the object, so it is destroyed
                // instead to remove it from the scene.
                if (!ObjectSpawnPoolManager.Instance.RecycleObject(targetObject))
                {
                    Object.Destroy(targetObject);
                }
            }

            Finish();
        }

    }
}
