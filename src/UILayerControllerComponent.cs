/*
 * Moves a UI container under a scene object that is looked up by name, and ties the container's
 * lifetime to this component. The lookup happens in Awake and logs an error on failure. The
 * reparenting waits until Start, and OnDestroy destroys the container wherever it now sits.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/UILayerControllerComponent")]
    public class UILayerControllerComponent : MonoBehaviour
    {
        [SerializeField] private GameObject m_UIContainer;
        [SerializeField] private string m_LayerName;
        private GameObject m_LayerNode;

        private void Awake()
        {
            m_LayerNode = GameObject.Find(m_LayerName);

            if (null == m_LayerNode)
            {
                Debug.LogError("Layer not found: " + m_LayerName + ", GameObject name: " + gameObject.name);
            }
            return;
        }

        private void Start()
        {
            if (null != m_UIContainer && null != m_LayerNode)
            {
                // This SetParent overload keeps the container's world position rather than its
                // local offsets.
                m_UIContainer.transform.SetParent(m_LayerNode.transform);
            }
            return;
        }

        private void OnDestroy()
        {
            // The container is destroyed along with this component, even though it has been moved
            // under another parent.
            if (null != m_UIContainer)
            {
                Destroy(m_UIContainer);
            }
            return;
        }
    }
}
