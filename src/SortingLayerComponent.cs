using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Draws every renderer of this object and its children on the sorting layer LayerName, e.g.
    /// "TopMost" to show a Spine model above the UI pages.
    /// </summary>
    public class SortingLayerComponent : MonoBehaviour
    {
        private string m_LayerName = null;

        public string LayerName
        {
            get { return m_LayerName; }
            set
            {
                m_LayerName = value;
                ApplyLayer();
            }
        }

        /// <summary>
        /// Applied again at Start, for renderers the model created after LayerName was set.
        /// </summary>
        private void Start()
        {
            ApplyLayer();
        }

        private void ApplyLayer()
        {
            if (string.IsNullOrEmpty(m_LayerName))
            {
                return;
            }
            Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
            if (null != renderers)
            {
                foreach (Renderer renderer in renderers)
                {
                    if (null != renderer)
                    {
                        renderer.sortingLayerName = m_LayerName;
                    }
                }
            }
        }
    }
}
