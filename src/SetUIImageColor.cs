/*
 * Sets the color of a UI Image on a given GameObject, alpha included, and finishes at once. An
 * empty variable or an object without an Image is skipped with no message.
 */
using HutongGames.PlayMaker;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    [ActionCategory("UI")]
    public class SetUIImageColor : FsmStateAction
    {
        public FsmColor Color;

        [RequiredField]
        public FsmGameObject GameObjectInstance;

        public override void OnEnter()
        {
            if (GameObjectInstance.Value != null)
            {
                Image image = GameObjectInstance.Value.GetComponent<Image>();
                if (image != null)
                {
                    image.color = Color.Value;
                }
            }
            Finish();
        }
    }
}
