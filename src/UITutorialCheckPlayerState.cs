/*
 * Checks that the player's bag holds at least the required gold, soul and crystal and contains the
 * required item. On success the action finishes; on failure it sends the "No" event. Each required
 * amount is cast to uint before the comparison, so a requirement of 0 always passes.
 */
using HutongGames.PlayMaker;

using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [ActionCategory("UI")]
    [Tooltip("Check Inverse Player States")]
    public class UITutorialCheckPlayerState : FsmStateAction
    {
        public FsmInt RequiredGold;

        public FsmInt RequiredSoul;

        public FsmInt RequiredCrystal;

        public FsmInt RequiredBagItemID;

        public override void OnEnter()
        {
            bool result = true;
            result &= BagSystem.Instance.BagInfoObject.Gold >= (uint)RequiredGold.Value;
            result &= BagSystem.Instance.BagInfoObject.Soul >= (uint)RequiredSoul.Value;
            result &= BagSystem.Instance.BagInfoObject.Crystal >= (uint)RequiredCrystal.Value;
            // The item check runs even when RequiredBagItemID is 0; its outcome then depends on
            // what IsItemExisted returns for 0.
            result &= BagSystem.Instance.BagInfoObject.IsItemExisted((uint)RequiredBagItemID.Value);

            // For a positive ID, the item is recorded and the bag UIs on active pages are
            // re-sorted. This happens before the result is acted on, whether or not the check
            // passed.
            if (RequiredBagItemID.Value > 0)
            {
                BagSystem.Instance.BagInfoObject.RecordItemFirst((uint)RequiredBagItemID.Value);
                List<BagUI> bagUIList = UIPageManager.Instance.GetComponentsOnActivePages<BagUI>();
                foreach(BagUI bagUI in bagUIList)
                {
                    bagUI.SortCards();
                }
            }
            if (result)
            {
                Finish();
            }
            else
            {
                // The event is sent by name, so the state needs a transition named "No" for the
                // failure path to go anywhere.
                Fsm.Event("No");
            }
        }
    }
}
