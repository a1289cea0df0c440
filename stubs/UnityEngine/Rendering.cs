// Stand-in for Unity's cameras, canvases, renderers, particles and 2D colliders: they hold their
// settings and nothing is drawn. The camera projects with plain math; a particle system counts as
// alive for one second after it is enabled plus the lifetime of the particles it emitted.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        /// <summary>Pixels from the screen's lower left; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformPoint(position);
            float halfHeight = orthographic ? orthographicSize : p.z * Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2f) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2f);
            float halfWidth = halfHeight * Screen.width / Screen.height;
            return new Vector3((p.x / halfWidth + 1f) * Screen.width / 2f, (p.y / halfHeight + 1f) * Screen.height / 2f, p.z);
        }
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
        public bool overrideSorting { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Camera worldCamera { get; set; }
        /// <summary>True when no canvas sits above this one.</summary>
        public bool isRootCanvas
        {
            get
            {
                Transform p = transform.parent;
                return p == null || p.GetComponentInParent<Canvas>() == null;
            }
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public class Renderer : Component
    {
        [SerializeField] private Material m_Material;
        [NonSerialized] private bool m_OwnMaterial;
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public Material sharedMaterial { get { return m_Material; } set { m_Material = value; m_OwnMaterial = false; } }
        /// <summary>As in Unity, the first read gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (!m_OwnMaterial)
                {
                    m_Material = m_Material != null ? new Material(m_Material) : new Material((Shader)null);
                    m_OwnMaterial = true;
                }
                return m_Material;
            }
            set { m_Material = value; m_OwnMaterial = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        /// <summary>Removes the trail's points; none is ever drawn here, so none is kept.</summary>
        public void Clear() { }
    }

    /// <summary>A Behaviour here (a Component in Unity) so that it plays again each time its object is enabled.</summary>
    public class ParticleSystem : Behaviour
    {
        internal const float Duration = 1f;
        [NonSerialized] private float m_PlayingUntil, m_ParticlesUntil;
        public float startLifetime { get; set; } = 5f;
        public Color startColor { get; set; } = Color.white;

        /// <summary>While it plays, and until the last particle emitted has lived its lifetime.</summary>
        public bool IsAlive() { return Time.time < Math.Max(m_PlayingUntil + startLifetime, m_ParticlesUntil); }
        public void Emit(int count)
        {
            if (count > 0) m_ParticlesUntil = Math.Max(m_ParticlesUntil, Time.time + startLifetime);
        }
        public void Clear() { m_ParticlesUntil = 0f; }

        /// <summary>Plays once when its object is enabled (Unity's play on awake).</summary>
        private void OnEnable() { m_PlayingUntil = Time.time + Duration; }
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size { get; set; } = Vector2.one;
        public Vector2 offset { get; set; }
    }
}
