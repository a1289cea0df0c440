/*
 * Multiplies every channel of a color variable, alpha included, by a float: once on entry, and
 * again each frame when EveryFrame is set. Because the product is written back, the factor
 * compounds, so a channel of 0.8 times 0.5 gives 0.4, then 0.2, then 0.1 on later frames.
 */
using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    [ActionCategory(ActionCategory.GUILayout)]
    [Tooltip("Multiplies one Color by one float.")]
    public class ColorMultiply : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The color variable to multiply.")]
        public FsmColor ColorVariable;

        [RequiredField]
        [Tooltip("Multiply the color variable by this value.")]
        public FsmFloat MultiplyBy;

        [Tooltip("Repeat every frame. Useful if the variables are changing.")]
        public bool EveryFrame;

        public override void Reset()
        {
            ColorVariable = null;
            MultiplyBy = null;
            EveryFrame = false;
        }

        public override void OnEnter()
        {
            // The result is not clamped here, so 0.6 times 2 stores 1.2.
            ColorVariable.Value *= MultiplyBy.Value;

            if (!EveryFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            ColorVariable.Value *= MultiplyBy.Value;
        }


    }
}
