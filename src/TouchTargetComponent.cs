/*
 * When the mouse is released on this object, it passes the object's parent to the current
 * MonsterTeamComponent as the selected target.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/TouchTargetComponent")]
    public class TouchTargetComponent : MonoBehaviour
    {
        public TouchTargetComponent()
        {
        }

        private void Start()
        {
        }

        private void Update()
        {
        }

        public void OnMouseUp()
        {
            MonsterTeamComponent.Current.SetTarget(gameObject.transform.parent.gameObject);
        }
    }
}
