/*
 * PlayMaker action that removes every child of a canvas with a given tag, playing a close clip
 * first where it can. OnEnter plays the named clip with ClampForever on each tagged child that has
 * it and destroys the other tagged children at once. OnUpdate then runs each frame: it waits while
 * any tagged child's clip is still within its first play-through and destroys those whose clip has
 * passed the end. It finishes when none is pending.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace GalriVo.Inverse
{
    [ActionCategory("UI")]
    [Tooltip("clear Pages from Canvas")]
    public class ClearPagesAction : FsmStateAction
    {
        [Tooltip("UI Canvas GameObject to be Set")]
        [RequiredField]
        public FsmGameObject Canvas;

        [Tooltip("Close Animation Name")]
        public FsmString AnimationName;

        [RequiredField]
        [UIHint(UIHint.Tag)]
        [Tooltip("The Tag of child to set for.")]
        public FsmString tag;

        public override void Reset()
        {
        }

        public override void OnEnter()
        {
            if (Canvas != null && tag != null)
            {
                Transform root = Canvas.Value.transform;
                for (int i = 0; i < root.childCount; i++)
                {
                    Transform child = root.GetChild(i);
                    if (child.CompareTag(tag.Value))
                    {
                        if (null != child.GetComponent<Animation>()
                            && null != AnimationName
                            && null != child.GetComponent<Animation>()[AnimationName.Value])
                        {
                            // ClampForever holds the last frame and keeps the state playing, so
                            // OnUpdate judges the end by normalizedTime rather than by isPlaying.
                            child.GetComponent<Animation>()[AnimationName.Value].wrapMode = WrapMode.ClampForever;
                            child.GetComponent<Animation>().Play(AnimationName.Value, PlayMode.StopAll);
                        }
                        else
                        {
                            // Destroy takes effect at the end of the frame, so childCount and the
                            // indices in this loop stay valid.
                            GameObject.Destroy(child.gameObject);
                        }
                    }
                }
            }
        }

        public override void OnUpdate()
        {
            if (null != Canvas
                && null != AnimationName
                && null != tag)
            {
                // A missing Canvas, AnimationName or tag makes the action finish at once in the
                // else branch.
                Transform root = Canvas.Value.transform;

                bool Complete = true;

                for (int i = 0; i < root.childCount; i++)
                {
                    Transform child = root.GetChild(i);
                    if(child.CompareTag(tag.Value))
                    {
                        var anim = child.GetComponent<Animation>();
                        if (null != anim)
                        {
                            // A tagged child whose animation has stopped is neither destroyed here
                            // nor able to hold back completion.
                            if (anim.isPlaying)
                            {
                                if (null != anim[AnimationName.Value]
                                    && anim[AnimationName.Value].normalizedTime <= 1.0f)
                                {
                                    Complete = false;
                                    // The scan stops at the first unfinished child, so finished
                                    // children after it are destroyed on later frames.
                                    break;
                                }
                                else
                                {
                                    // Reached when the clip is missing or normalizedTime is past
                                    // 1, meaning the close clip has played through once.
                                    GameObject.Destroy(child.gameObject);
                                }
                            }
                        }
                    }
                }

                if (Complete)
                {
                    base.Finish();
                }
            }
            else
            {
                base.Finish();
            }
        }
    }
}
