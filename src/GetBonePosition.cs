/*
 * Reads the position of a named Spine bone on GameObjectInstance's SkeletonRenderer, converts it
 * into world space, and stores it in Vector with z replaced by Z. This only happens when an active
 * object named "SpawnRoot" is found and the instance is set. The action finishes in the same
 * frame.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Spine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Get Spine Bone Position
    /// </summary>
    [ActionCategory("Spine")]
    public class GetBonePosition : FsmStateAction
    {
		[UIHint(UIHint.Variable)]
		public FsmVector3 Vector;

        [RequiredField]
		public FsmGameObject GameObjectInstance;

        [RequiredField]
        public string BoneName;

		[RequiredField]
		public float Z;

		private GameObject m_SpawnRoot;

		public override void Reset()
		{
			Vector = null;
			GameObjectInstance = null;

			m_SpawnRoot = null;
		}

		public override void OnEnter()
        {
			m_SpawnRoot = GameObject.Find("SpawnRoot");
			GameObject gameObject = GameObjectInstance.Value;
			if ((gameObject != null) && (m_SpawnRoot != null))
            {
				SkeletonRenderer skeletonRenderer = gameObject.GetComponent<SkeletonRenderer>();
				Bone bone = skeletonRenderer.skeleton.FindBone(BoneName);
				// The bone's WorldX and WorldY are relative to the object's transform, which
				// TransformPoint applies; for example, an object at (10, 0, 0) with scale 1 and a
				// bone at (2, 3) gives (12, 3, 0) before z is replaced.
				Vector3 vSourcePosition = gameObject.transform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY, 0.0f));
				vSourcePosition.z = Z;
				Vector.Value = vSourcePosition;
			}

			Finish();
		}

    }
}
