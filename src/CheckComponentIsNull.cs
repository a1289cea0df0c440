/*
 * Sends IsNotNull when the object variable holds a live object and IsNull otherwise, once or on
 * every frame.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace GalriVo.Inverse
{
	[ActionCategory("General")]
	[Tooltip("Check if the componet is null or not")]
	public class CheckComponentIsNull : FsmStateAction
	{
		[RequiredField]
		public FsmObject TargetComponent;

		public FsmEvent IsNull;

		public FsmEvent IsNotNull;

		public bool EveryFrame;

		public override void Reset()
		{
			this.TargetComponent = null;
			this.IsNull = null;
			this.IsNotNull = null;
			this.EveryFrame = false;
		}

		public override void OnEnter()
		{
			this.DoIsComponentNull();
			if (!this.EveryFrame)
			{
				this.Finish();
			}
		}

		public override void OnUpdate()
		{
			this.DoIsComponentNull();
		}

		private void DoIsComponentNull()
		{
			// Unity's object comparison also counts a destroyed object as null.
			if (this.TargetComponent != null && this.TargetComponent.Value != null)
			{
				base.Fsm.Event(this.IsNotNull);
				return;
			}
			base.Fsm.Event(this.IsNull);
		}
	}
}
