/*
 * Writes a Vector3 into a PlayMaker variable, with each component drawn independently between its
 * own min and max, then finishes in the same frame.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace GalriVo.Inverse
{
    [ActionCategory(ActionCategory.Vector3)]
    [Tooltip("Sets a Vector3 Variable to a random value between Min/Max.")]
    public class RandomVector3 : FsmStateAction
    {
        [RequiredField]
        public FsmFloat MinX;

        [RequiredField]
        public FsmFloat MaxX;

        [RequiredField]
        public FsmFloat MinY;

        [RequiredField]
        public FsmFloat MaxY;

        [RequiredField]
        public FsmFloat MinZ;

        [RequiredField]
        public FsmFloat MaxZ;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        public FsmVector3 StoreResult;

        public RandomVector3()
        {

        }

        public override void Reset()
        {
            // These defaults give a point inside the unit cube from (0,0,0) to (1,1,1).
            MinX = 0f;
            MinY = 0f;
            MinZ = 0f;
            MaxX = 1f;
            MaxY = 1f;
            MaxZ = 1f;
            StoreResult = null;
        }

        public override void OnEnter()
        {
            // The float overload of Random.Range includes both ends, so an equal min and max give
            // exactly that value.
            StoreResult.Value = new Vector3(Random.Range(MinX.Value, MaxX.Value),
                                            Random.Range(MinY.Value, MaxY.Value),
                                            Random.Range(MinZ.Value, MaxZ.Value));
            Finish();
        }    
    }
}
