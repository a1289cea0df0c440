using UnityEngine;

using HutongGames.PlayMaker;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Active / Inactive hero by index
    /// </summary>
    [ActionCategory("GamePlay")]
    [Tooltip("Active / Inactive hero by index.")]
    public class ActiveHero : FsmStateAction
    {
        // The index of the hero.
        [RequiredField]
        [Tooltip("The index of the hero.")]
        public FsmInt Index;

        // Set the flag to active / inactive hero.
        [RequiredField]
        [Tooltip("Set the flag to active / inactive hero.")]
        public FsmBool IsActive;

        /// <summary>
        /// Seconds for the fade and for the wait before OnUpdate forces the final alpha and
        /// finishes.
        /// </summary>
        public FsmFloat FadeDuration = 0.5f;

        /// <summary>
        /// The hero.
        /// </summary>
        protected GameObject m_Hero;

        /// <summary>
        /// The ability layout.
        /// </summary>
        protected GameObject m_AbilityLayout;

        /// <summary>
        /// The time when the fading completes.
        /// </summary>
        private float m_CompleteTimer;

        /// <summary>
        /// Can work after entering the state. Override for any action that initializes itself at the beginning of the state or for activating systems, etc.
        /// </summary>
        public override void OnEnter()
        {
            // Get the hero and ability layout object.
            m_Hero = HeroTeamComponent.Current.GetHeroByIndex(Index.Value);
            // When the hero or its slot can't be resolved, m_AbilityLayout stays unset and
            // ActiveHeroLayout does nothing, so OnUpdate finishes on its first frame.
            if (m_Hero != null)
            {
                HeroComponent hc = m_Hero.GetComponent<HeroComponent>();
                if (hc != null)
                {
                    // The layout is looked up by the hero's slot index, not by Index, so both must
                    // agree on the same slot.
                    HeroSlotComponent hsc =
                        HeroTeamComponent.Current.GetHeroSlotComponentByIndex(hc.SlotIndex);
                    if (hsc != null)
                    {
                        m_AbilityLayout = hsc.AbilityLayoutObject;
                    }
                }
            }

            // Update the hero and ability layout active status
            ActiveHeroLayout();
        }

        /// <summary>
        /// Actives the hero layout.
        /// </summary>
        protected void ActiveHeroLayout()
        {
            // Check the hero and ability layout
            if(m_Hero != null && m_AbilityLayout != null)
            {
                // Showing activates first so the fade can run on visible objects; hiding sets
                // alpha to 0 and deactivates at once with no fade.
                if(IsActive.Value)
                {
                    // Active the hero and ability layout.
                    ActiveLayoutObject();

                    // Perform fading animation.
                    FadeIn(m_Hero);
                    // Each FadeIn call resets m_CompleteTimer to now plus FadeDuration; with 0.5 s
                    // entered at t=10, the action finishes at t>=10.5.
                    FadeIn(m_AbilityLayout);
                }
                else
                {
                    // Update the alpha 
                    SetAlpha(m_Hero,(IsActive.Value)? 1:0);
                    // IsActive is always false in this branch, so both calls set alpha 0 before
                    // the objects are switched off.
                    SetAlpha(m_AbilityLayout, (IsActive.Value) ? 1 : 0);

                    // Active the hero and ability layout.
                    ActiveLayoutObject();
                }
            }
        }

        /// <summary>
        /// Fade in the specified layoutObject.
        /// </summary>
        /// <param name="layoutObject">Layout object.</param>
        protected void FadeIn(GameObject layoutObject)
        {
            // Check the layout object
            if(layoutObject != null)
            {
                // Execute the action.
                iTween.FadeTo(layoutObject, iTween.Hash(
                                        "name", layoutObject.name, 
										"alpha", (IsActive.Value) ? 1f : 0f,
										"includechildren", true,
										"time", this.FadeDuration.Value));
            }

            // Update the complete timer.
            m_CompleteTimer = Time.time + FadeDuration.Value;
        }

        /// <summary>
        /// Actives the layout object.
        /// </summary>
        protected void ActiveLayoutObject()
        {
            // Both objects are toggled together or not at all, so the hero and its ability layout
            // never end up in different active states.
            if (m_Hero != null && m_AbilityLayout != null)
            {
                // Set the hero flag
                m_Hero.SetActive(this.IsActive.Value);
                m_AbilityLayout.SetActive(this.IsActive.Value);
            }
        }

        /// <summary>
        /// Called when [update].
        /// </summary>
        public override void OnUpdate()
        {
            // When hiding, m_CompleteTimer is never raised above its last value, so this usually
            // finishes on the first update.
            base.OnUpdate();

            // Invoke the callback when the complete timer is reach.
            if(Time.time >= m_CompleteTimer)
            {

                // Set the final alpha
                SetAlpha(m_Hero, (IsActive.Value) ? 1f : 0f);
                // Forcing the end alpha covers any tween that has not fully reached its target
                // when the timer expires.
                SetAlpha(m_AbilityLayout, (IsActive.Value) ? 1f : 0f);

                base.Finish();
            }
        }

        /// <summary>
        /// Sets the new alpha value..
        /// </summary>
		/// <param name="layoutObject">Layout object.</param>
		/// <param name="alpha">Alpha.</param>
        protected void SetAlpha(GameObject layoutObject, float alpha)
        {
            // Check the layout object
            if (layoutObject != null)
            {
                // Update the alpha.
                Image[] image = layoutObject.GetComponentsInChildren<Image>();
                // Only UI Image children are touched; other renderers keep whatever alpha the
                // tween left.
                foreach (Image toChangeImg in image)
                {
                    Color color = toChangeImg.color;
                    // Only alpha changes; the RGB tint of each image is kept.
                    color.a = alpha;
                    toChangeImg.color = color;
                }
            }
        }
    }
}
