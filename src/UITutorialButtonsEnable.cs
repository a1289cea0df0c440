/*
 * Enables or disables the page buttons through UIPageManager according to ButtonEnable, then
 * finishes in the same frame.
 */
using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    [ActionCategory("UI")]
    [Tooltip("Be able to alter buttons enable")]
    public class UITutorialButtonsEnable : FsmStateAction
    {
        public FsmBool ButtonEnable;

        public override void OnEnter()
        {
            UIPageManager.Instance.EnalbePageButtons(ButtonEnable.Value);
            Finish();
        }
    }
}
