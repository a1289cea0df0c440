/*
 * Calls a public method, found by name through reflection, on a MonoBehaviour held in an FSM
 * object variable, and optionally stores the return value. OnEnter resolves and caches the method
 * once and makes the first call. With EveryFrame set, OnUpdate repeats the call with freshly read
 * parameter values.
 */
using HutongGames.PlayMaker;
using System;
using System.Reflection;
using UnityEngine;

namespace GalriVo.Inverse
{
	[ActionCategory((ActionCategory)11)]
	public class CallMethodEX : FsmStateAction
	{
		[ObjectType(typeof(MonoBehaviour))]
		[Tooltip("Store the component in an Object variable.\nNOTE: Set theObject variable's Object Type to get a component of that type. E.g., set Object Type to UnityEngine.AudioListener to get the AudioListener component on the camera")]
		public FsmObject Behaviour;

		[Tooltip("Name of the method to call on the component")]
		public FsmString MethodName;

		[Tooltip("Method paramters. NOTE: these must match the method's signature!")]
		public FsmVar[] Parameters;

		[ActionSection("Store Result")]
		[UIHint(UIHint.Variable)]
		[Tooltip("Store the result of the method call")]
		public FsmVar StoreResult;

		[Tooltip("Repeat every frame")]
		public bool EveryFrame;

		/// <summary>
		/// Compared on every call with Behaviour.Value, so switching the target object after
		/// entering ends the action.
		/// </summary>
		private UnityEngine.Object CachedBehaviour;

		private Type CachedType;

		private MethodInfo CachedMethodInfo;

		private ParameterInfo[] CachedParameterInfo;

		private object[] ParametersArray;

		private string ErrorString;

		public override void OnEnter()
		{
			// Sized to the declared FSM parameters and reused on every call to avoid reallocating.
			this.ParametersArray = new object[this.Parameters.Length];
			this.CachedBehaviour = (this.Behaviour.Value as MonoBehaviour);
			if (this.CachedBehaviour == null)
			{
				this.Finish();
				return;
			}
			this.CachedType = this.Behaviour.Value.GetType();
			// Type.GetMethod(string) searches public methods only; when nothing matches, the
			// action simply finishes.
			this.CachedMethodInfo = this.CachedType.GetMethod(this.MethodName.Value);
			if (this.CachedMethodInfo == null)
			{
				this.Finish();
				return;
			}
			this.CachedParameterInfo = this.CachedMethodInfo.GetParameters();
			this.DoMethodCall();
			if (!this.EveryFrame)
			{
				this.Finish();
			}
		}

		/// <summary>
		/// Reached only when EveryFrame kept the action running after OnEnter.
		/// </summary>
		public override void OnUpdate()
		{
			this.DoMethodCall();
		}

		private void DoMethodCall()
		{
			if (this.Behaviour.Value == null)
			{
				this.Finish();
                return;
			}
			// A changed target object ends the action without calling the method.
			if (this.CachedBehaviour != this.Behaviour.Value)
			{
				this.ErrorString = string.Empty;
				Debug.LogError(this.ErrorString);
				this.Finish();
				return;
			}
			object value = null;
			// For a parameterless method, the FSM parameters are ignored and null is passed.
			if (this.CachedParameterInfo.Length == 0)
			{
				value = this.CachedMethodInfo.Invoke(this.CachedBehaviour, null);
			}
			else
			{
				for (int i = 0; i < this.Parameters.Length; i++)
				{
					FsmVar fsmVar = this.Parameters[i];
					// Each value is refreshed from its FSM variable before every call, so changes
					// between frames are picked up.
					fsmVar.UpdateValue();
					this.ParametersArray[i] = fsmVar.GetValue();
				}
				value = this.CachedMethodInfo.Invoke(this.CachedBehaviour, this.ParametersArray);
			}
			// A void method's Invoke yields null, which is what gets stored.
			if (!this.StoreResult.IsNone)
			{
				this.StoreResult.SetValue(value);
			}
		}
	}
}
