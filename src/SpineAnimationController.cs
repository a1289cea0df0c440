using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Plays the idle and attack animations of a Spine model. It is added to the model's object
    /// (or a parent of it) and drives the SkeletonAnimation found there on track 0.
    /// </summary>
    public class SpineAnimationController : MonoBehaviour
    {
        public static readonly string IDLE_ANIMATION = "idle";
        public static readonly string ATTACK_ANIMATION = "attack";

        private SkeletonAnimation m_SpineAnimation = null;
        private Spine.AnimationState m_ListenedState = null;
        private bool m_Loop = true;
        private bool m_IsPlayingAttack = false;

        /// <summary>
        /// The model's SkeletonAnimation: on this object, or else the first one among its
        /// children; null when there is none.
        /// </summary>
        public SkeletonAnimation SpineAnimation
        {
            get
            {
                if (null == m_SpineAnimation)
                {
                    m_SpineAnimation = GetComponent<SkeletonAnimation>();
                    if (null == m_SpineAnimation)
                    {
                        m_SpineAnimation = GetComponentInChildren<SkeletonAnimation>();
                    }
                }
                return m_SpineAnimation;
            }
        }

        /// <summary>
        /// Whether the idle animation loops; setting it also changes the idle that is playing.
        /// </summary>
        public bool Loop
        {
            get { return m_Loop; }
            set
            {
                m_Loop = value;
                Spine.AnimationState state = GetState();
                if (null != state && !m_IsPlayingAttack)
                {
                    Spine.TrackEntry entry = state.GetCurrent(0);
                    if (null != entry)
                    {
                        entry.Loop = value;
                    }
                }
                if (null != SpineAnimation)
                {
                    SpineAnimation.loop = value;
                }
            }
        }

        /// <summary>
        /// The colour (and alpha) the skeleton is tinted with; white when there is no skeleton.
        /// </summary>
        public Color SkeletonColor
        {
            get
            {
                if (null != SpineAnimation && null != SpineAnimation.skeleton)
                {
                    Spine.Skeleton skeleton = SpineAnimation.skeleton;
                    return new Color(skeleton.R, skeleton.G, skeleton.B, skeleton.A);
                }
                return Color.white;
            }
            set
            {
                if (null != SpineAnimation && null != SpineAnimation.skeleton)
                {
                    Spine.Skeleton skeleton = SpineAnimation.skeleton;
                    skeleton.R = value.r;
                    skeleton.G = value.g;
                    skeleton.B = value.b;
                    skeleton.A = value.a;
                }
            }
        }

        /// <summary>
        /// True from PlayAttackAnimation (or PlayAnimation of the attack) until the attack has
        /// played to its end.
        /// </summary>
        public bool IsPlayAttackAnimation()
        {
            return m_IsPlayingAttack;
        }

        /// <summary>
        /// Starts the idle animation at once; loop sets Loop.
        /// </summary>
        public void PlayIdleAnimation(bool loop)
        {
            m_Loop = loop;
            Spine.AnimationState state = GetState();
            if (null != state && HasAnimation(IDLE_ANIMATION))
            {
                m_IsPlayingAttack = false;
                state.SetAnimation(0, IDLE_ANIMATION, loop);
                if (null != SpineAnimation)
                {
                    SpineAnimation.loop = loop;
                }
            }
        }

        /// <summary>
        /// Plays the attack once, after delay seconds; with backToIdle the idle follows it. A
        /// model without an attack animation keeps what it plays.
        /// </summary>
        public void PlayAttackAnimation(bool backToIdle, float delay)
        {
            Spine.AnimationState state = GetState();
            if (null != state && HasAnimation(ATTACK_ANIMATION))
            {
                m_IsPlayingAttack = true;
                if (delay > 0f)
                {
                    state.AddAnimation(0, ATTACK_ANIMATION, false, delay);
                }
                else
                {
                    state.SetAnimation(0, ATTACK_ANIMATION, false);
                }
                if (backToIdle && HasAnimation(IDLE_ANIMATION))
                {
                    state.AddAnimation(0, IDLE_ANIMATION, m_Loop, 0f);
                }
            }
        }

        /// <summary>
        /// Plays the named animation at once: the idle as set by Loop, any other animation once
        /// and then the idle again.
        /// </summary>
        public void PlayAnimation(string animationName)
        {
            if (string.IsNullOrEmpty(animationName))
            {
                return;
            }
            if (animationName == IDLE_ANIMATION)
            {
                PlayIdleAnimation(m_Loop);
            }
            else if (animationName == ATTACK_ANIMATION)
            {
                PlayAttackAnimation(true, 0f);
            }
            else
            {
                Spine.AnimationState state = GetState();
                if (null != state && HasAnimation(animationName))
                {
                    m_IsPlayingAttack = false;
                    state.SetAnimation(0, animationName, false);
                    if (HasAnimation(IDLE_ANIMATION))
                    {
                        state.AddAnimation(0, IDLE_ANIMATION, m_Loop, 0f);
                    }
                }
            }
        }

        /// <summary>
        /// For a pooled model whose skeleton was just set again: finds its (new) animation state
        /// and starts from an empty track 0, with no attack playing.
        /// </summary>
        public void ResetAnimation()
        {
            m_SpineAnimation = null;
            m_IsPlayingAttack = false;
            Spine.AnimationState state = GetState();
            if (null != state)
            {
                state.ClearTrack(0);
            }
        }

        /// <summary>
        /// The hero's move in an ability cut-in: true plays the attack and then the idle, false
        /// returns to the idle at once.
        /// </summary>
        public void SetAbilityAttackAnimation(bool isAttacking)
        {
            if (isAttacking)
            {
                PlayAttackAnimation(true, 0f);
            }
            else
            {
                PlayIdleAnimation(m_Loop);
            }
        }

        /// <summary>
        /// Spine throws on an animation name its skeleton does not have, so each one is checked
        /// first; a missing one is logged and not played.
        /// </summary>
        private bool HasAnimation(string animationName)
        {
            SkeletonAnimation spineAnimation = SpineAnimation;
            if (null != spineAnimation && null != spineAnimation.skeleton && null != spineAnimation.skeleton.Data
                && null != spineAnimation.skeleton.Data.FindAnimation(animationName))
            {
                return true;
            }
            Debug.LogWarning(string.Format("Spine animation not found: {0} on {1}", animationName, name));
            return false;
        }

        /// <summary>
        /// The animation state of the skeleton, listened to for the end of the attack.
        /// </summary>
        private Spine.AnimationState GetState()
        {
            SkeletonAnimation spineAnimation = SpineAnimation;
            Spine.AnimationState state = (null != spineAnimation) ? spineAnimation.state : null;
            if (state != m_ListenedState)
            {
                if (null != m_ListenedState)
                {
                    m_ListenedState.Complete -= OnAnimationComplete;
                }
                m_ListenedState = state;
                if (null != m_ListenedState)
                {
                    m_ListenedState.Complete += OnAnimationComplete;
                }
            }
            return state;
        }

        private void OnAnimationComplete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            if (0 == trackIndex && m_IsPlayingAttack)
            {
                Spine.TrackEntry entry = state.GetCurrent(trackIndex);
                if (null != entry && null != entry.Animation && entry.Animation.Name == ATTACK_ANIMATION)
                {
                    m_IsPlayingAttack = false;
                }
            }
        }

        private void OnDestroy()
        {
            if (null != m_ListenedState)
            {
                m_ListenedState.Complete -= OnAnimationComplete;
                m_ListenedState = null;
            }
        }
    }
}
