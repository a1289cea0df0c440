/*
 * Looks up the localized text for an id through SSLocalization, stores it in an FSM string and
 * finishes at once.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    [ActionCategory("Localization")]
    [Tooltip("Get localization from id.")]
    public class GetLocalizationString : FsmStateAction
    {
        [RequiredField]
        public FsmString ID;

		[Tooltip("Store the localization string")]
		[UIHint(UIHint.Variable)]
        public FsmString StoreResult;

        public override void OnEnter()
        {
            // A null or empty id leaves StoreResult unchanged.
            if (ID != null && !string.IsNullOrEmpty(ID.Value))
            {
                StoreResult.Value = SSLocalization.Instance.GetString(ID.Value);
            }
            Finish();
        }
    }
}
