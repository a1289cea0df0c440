/*
 * Assigns a material built from the "Custom/WaterShader" shader to the Image on the same object,
 * and each frame writes Reverse into the shader's _reverse int. The material is created lazily on
 * first access. Start deactivates the whole GameObject when the shader can't be found or isn't
 * supported.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse.CustomEffect
{
    [RequireComponent(typeof(Image))]
    public class WaterShader : MonoBehaviour
    {
        public bool Reverse;

        private Image m_EffectPlane;
        public Image EffectPlane
        {
            get
            {
                if (m_EffectPlane == null)
                {
                    m_EffectPlane = GetComponent<Image>();
                }
                return m_EffectPlane;
            }
        }


        private Material m_Material = null;
        protected Material material
        {
            get
            {
                if (m_Material == null)
                {
                    var shader = Shader.Find("Custom/WaterShader");
                    if (shader != null)
                    {
                        m_Material = new Material(shader);
                        // DontSave keeps this runtime-created material out of saved scenes.
                        m_Material.hideFlags = HideFlags.DontSave;

                        m_Material.SetTexture("_NoiseTex", Resources.Load("Textures/noise") as Texture);
                    }
                }
                return m_Material;
            }
        }

        void Start()
        {
            // Reading material here is what first runs Shader.Find. If it fails, the object is
            // deactivated and Update never runs.
            if (material == null || !material.shader.isSupported)
            {
                gameObject.SetActive(false);
                return;
            }

            EffectPlane.material = material;
        }

        void Update()
        {
            Render();
        }

        void Render()
        {
            if (material != null)
            {
                material.SetInt("_reverse", Reverse ? 1 : 0);
            }
        }
    }
}
