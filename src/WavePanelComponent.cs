/*
 * Shows the wave announcement. PlayAnimation activates the wave object and plays the boss
 * animation when the level reports a positive wave type. Otherwise it fills four digit images with
 * the current wave index and the total wave count, then plays the general animation. IsPlaying
 * reports whether layer 0 of the animator is currently in either of those two states. The animator
 * is fetched in Start, so calls made before Start change the digits but play nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/WavePanelComponent")]
    public class WavePanelComponent : MonoBehaviour
    {
        [SerializeField]
        protected LevelComponent m_LevelComponent;

        [SerializeField]
        protected GameObject m_WaveObject;
        protected Animator m_Animator;

        //黄色当前波次
        [SerializeField]
        protected Image m_NumeratorTensDigitImage;
        [SerializeField]
        protected Image m_NumeratorUnitsDigitImage;

        //灰色每轮总波数
        [SerializeField]
        protected Image m_DenominatorTensDigitImage;
        [SerializeField]
        protected Image m_DenominatorUnitsDigitImage;

        protected static readonly string m_BossAnimation = "BossWave";
        protected static readonly string m_GeneralAnimation = "WaveNumber";

        public bool IsPlaying
        {
            get
            {
                if(m_Animator != null)
                {
                    AnimatorStateInfo stateInfo = m_Animator.GetCurrentAnimatorStateInfo(0);
                    // This is false as soon as the animator leaves both states, for example after
                    // a transition back to an idle state.
                    return (stateInfo.IsName(m_GeneralAnimation) || stateInfo.IsName(m_BossAnimation));
                }
                return false;
            }
        }

        public void Start()
        {
            if(m_WaveObject != null)
            {
                m_Animator = m_WaveObject.GetComponent<Animator>();
            }
        }

        public void PlayAnimation()
        {
            if(m_LevelComponent != null && m_WaveObject != null)
            {
                m_WaveObject.SetActive(true);
                // Any positive wave type counts as a boss wave, and the digit images are not
                // updated in that case.
                if(m_LevelComponent.GetWaveType() > 0)
                {
                    PlayAnimationByName(m_BossAnimation);
                }
                else
                {
                    PlayWaveAnimation();
                }
            }
        }

        protected void PlayWaveAnimation()
        {
            if (m_LevelComponent != null)
            {
                // Two-digit padding: 3 becomes "03", which shows tens "0" and units "3". A value
                // of 123 becomes "123", and only "1" and "2" are shown.
                string currentWaveIndexStr = string.Format("{0:00}", m_LevelComponent.CurrentWaveIndex);
                if (currentWaveIndexStr.Length >= 2)
                {
                    SetWaveText(m_NumeratorTensDigitImage, currentWaveIndexStr[0].ToString());
                    SetWaveText(m_NumeratorUnitsDigitImage, currentWaveIndexStr[1].ToString());
                }

                string totalWaveCountStr = string.Format("{0:00}", m_LevelComponent.TotalWaveCount);
                if (totalWaveCountStr.Length >= 2)
                {
                    SetWaveText(m_DenominatorTensDigitImage, totalWaveCountStr[0].ToString());
                    SetWaveText(m_DenominatorUnitsDigitImage, totalWaveCountStr[1].ToString());
                }
            }

            PlayAnimationByName(m_GeneralAnimation);
        }

        protected void SetWaveText(Image image, string text)
        {
            if(image != null && !string.IsNullOrEmpty(text))
            {
                // The sprite is looked up by the digit string itself, for example "7", and the
                // image is resized to that sprite's native size.
                image.sprite = SpriteManager.Instance.GetSprite(text);
                image.SetNativeSize();
            }
        }

        protected void PlayAnimationByName(string name)
        {
            if(m_Animator != null)
            {
                // The state is started by name on the Animator, from its beginning only when it is
                // not already running.
                m_Animator.Play(name);
            }
        }
    }
}
