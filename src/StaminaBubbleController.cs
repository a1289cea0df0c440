/*
 * Shows BubbleNode only while the "Cover" page system has no child objects, checking every frame
 * and looking that system up again until it is found.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    public class StaminaBubbleController : MonoBehaviour
    {
        public GameObject BubbleNode;
        private UIPageSystem m_Cover;

        // Update is called once per frame
        void Update ()
        {
            if (null == m_Cover) {
                m_Cover = UIPageManager.Instance.GetPageSystem("Cover");
            }

            if (null != m_Cover && null != BubbleNode)
            {
                BubbleNode.SetActive(m_Cover.transform.childCount <= 0);
            }
        }
    }
}
