/*
 * Receives animation events for a dropped item: during the drop animation it moves the item under
 * a helper node beneath ShowDropParent, and at the end returns it to OriginalParent.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class DropItemEvent : MonoBehaviour
    {
        public GameObject OriginalParent;
        private GameObject m_ShowDropParent;
        public GameObject ShowDropParent
        {
            get { return m_ShowDropParent; }
            // Only the first assignment takes effect, creating the helper node under a parent that
            // must be non-null; later assignments change nothing.
            set
            {
                if (null == m_AnimationNode)
                {
                    m_AnimationNode = new GameObject("AnimationNode");
                    var rectTransform = m_AnimationNode.AddComponent<RectTransform>();
                    m_AnimationNode.transform.SetParent(value.transform, true);
                    rectTransform.localScale = Vector3.one;

                    m_ShowDropParent = value;
                }
            }
        }

        private GameObject m_AnimationNode;
        
        public void OnAnimationBegan()
        {
            if (null != m_AnimationNode)
            {
                // Placing the node on the item's parent first lets reparenting keep the item where
                // it was on screen.
                m_AnimationNode.transform.position = gameObject.transform.parent.position;
                gameObject.transform.SetParent(m_AnimationNode.transform, true);

                AudioManager.Instance.PlaySound(AudioManager.EventType.ChestOpened);
            }
        }

        public void OnAnimationEnd()
        {
            if (null != OriginalParent)
            {
                // Keeps local values, then resets anchoredPosition; the transform must be a
                // RectTransform.
                gameObject.transform.SetParent(OriginalParent.transform, false);

                RectTransform rectTransform = gameObject.transform as RectTransform;
                rectTransform.anchoredPosition = Vector2.zero;
            }
        }
    }
}
