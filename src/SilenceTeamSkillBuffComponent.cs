/*
 * A buff that blocks actions and shows a lock over the scene's Wheel object. On Start, when both
 * the effect and the wheel exist, it starts the effect's skeleton animation, greys out the AP
 * button through its animator, clears ToEnd on the effect's animator and moves the effect to the
 * wheel's position. OnDeInit sets ToEnd on both animators and then drops the references.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Silence Team skill buff data
    /// </summary>
    [AddComponentMenu("Inverse/GamePlay/SilenceTeamSkillBuffComponent")]
    public class SilenceTeamSkillBuffComponent : BuffDebuffComponent
    {
        private GameObject m_Wheel = null;
        private Animator m_LockAnimator = null;
        private Animator m_APAnimator = null;

        public override void Start()
        {
            base.Start();

            // The wheel is found by name on each Start; if it is missing, all visual setup is
            // skipped, but the base start still runs.
            m_Wheel = GameObject.Find("Wheel");

            if (null != m_Effect && null != m_Wheel)
            {
                SkeletonAnimation skeleton_animation = m_Effect.GetComponent<SkeletonAnimation>();
                {
                    if (null != skeleton_animation)
                    {
                        // Show lock animation
                        skeleton_animation.AnimationName = "animation";
                    }
                }

                // Set AP color
                GameObject ap_button = GameObject.Find("WheelPanel/AP");
                if (null != ap_button)
                {
                    m_APAnimator = ap_button.GetComponent<Animator>();
                    if (null != m_APAnimator)
                    {
                        m_APAnimator.enabled = true;
                        m_APAnimator.SetBool("ToEnd", false);
                        // Playing from normalized time 0 on the default layer restarts the grey
                        // state each time this buff starts.
                        m_APAnimator.Play("APColor_grey", -1, 0.0f);
                    }
                }

                // Set lock button animator
                m_LockAnimator = m_Effect.GetComponent<Animator>();
                if (null != m_LockAnimator)
                {
                    m_LockAnimator.SetBool("ToEnd", false);
                }

                // Set position of effect
                m_Effect.transform.position = new Vector3(m_Wheel.transform.position.x,
                                                m_Wheel.transform.position.y,
                                                m_Wheel.transform.position.z);

            }
        }

        protected override void OnDeInit()
        {
            base.OnDeInit();

            // Disable lock animation
            if (null != m_LockAnimator)
            {
                m_LockAnimator.SetBool("ToEnd", true);
                // Clearing the field means a second OnDeInit skips this animator.
                m_LockAnimator = null;
            }

            // Disable AP animation
            if (null != m_APAnimator)
            {
                m_APAnimator.SetBool("ToEnd", true);
                m_APAnimator = null;
            }

            m_Wheel = null;
        }

        /// <summary>
        /// Blocks actions
        /// </summary>
        public override bool IsActionBlockable()
        {
            return true;
        }
    }
}
