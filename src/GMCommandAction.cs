/*
 * Passes Command and the string values of Parameters to GMTool.HandleSingleCommand, either once on
 * entry or every frame when EveryFrame is set. An empty command finishes the action without any
 * call. ParseParameters reuses one buffer and refreshes its values before each call.
 */
using System;
using HutongGames.PlayMaker;
using GalriVo.Inverse.Utility.Tools;

namespace GalriVo.Inverse
{
	/// <summary>
	/// GMCommand Action
	/// </summary>
	[ActionCategory("GamePlay")]
	[Tooltip("Execute GM Command")]
    public class GMCommandAction : FsmStateAction
    {
		[RequiredField]
		public FsmString Command;

        /// <summary>
        /// Parameters
        /// </summary>
		public FsmString[] Parameters;

        public bool EveryFrame = false;

		/// <summary>
		/// Allocated on the first parse with the length of Parameters and cleared by Reset; it
		/// stays null when Parameters is null, and that null is what gets passed on.
		/// </summary>
		private string[] m_Parameters;

        public override void Reset()
        {
			Command = null;
			Parameters = null;
			EveryFrame = false;
			m_Parameters = null;
		}

        public override void OnEnter()
        {
			if (string.IsNullOrEmpty(Command.Value))
			{
				Finish();
				return;
            }

			ParseParameters();
			GMTool.HandleSingleCommand(Command.Value, m_Parameters);

			if (!EveryFrame) Finish();
		}

		public override void OnUpdate()
		{
			if (EveryFrame)
			{
				ParseParameters();
				GMTool.HandleSingleCommand(Command.Value, m_Parameters);
			}
		}

		private void ParseParameters()
        {
			if (null != Parameters)
            {
				if (null == m_Parameters)
				{
					m_Parameters = new string[Parameters.Length];
                }

				for (int iIndex = 0; iIndex < Parameters.Length; iIndex++)
				{
					// The values are copied again on each call, so changed FSM strings reach the
					// next command.
					m_Parameters[iIndex] = Parameters[iIndex].Value;
				}
			}
		}
	}
}
