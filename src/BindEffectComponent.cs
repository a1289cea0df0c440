using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The effect bound to a monster of the wave (e.g. the chains of a bound monster). The effect
    /// objects are shown while the component is enabled; WaveComponent disables it for monsters
    /// that do not use it.
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/BindEffectComponent")]
    public class BindEffectComponent : MonoBehaviour
    {
        [SerializeField]
        protected GameObject[] m_EffectObjects = new GameObject[0];

        void OnEnable()
        {
            ShowEffects(true);
        }

        void OnDisable()
        {
            ShowEffects(false);
        }

        protected void ShowEffects(bool show)
        {
            if (null != m_EffectObjects)
            {
                for (int i = 0; i < m_EffectObjects.Length; i++)
                {
                    if (null != m_EffectObjects[i])
                    {
                        m_EffectObjects[i].SetActive(show);
                    }
                }
            }
        }
    }
}
