/*
 * Shows an integer on a UI Text and animates each rise in that integer as a separate step. The
 * Count setter stores the new total and queues every positive difference. The AnimateCount
 * coroutine drains that queue: for each step it adds the amount to the shown value, replays an
 * Animator state and waits for that state's length. When the queue is empty it snaps the text to
 * the stored total. OnDisable stops the run, and OnEnable restarts it if steps are still queued.
 * Awake creates the queue, so it must run before Count is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/TextCountEffectComponent")]
    public class TextCountEffectComponent : MonoBehaviour
    {
        public Text Text;

        public int Count
        {
            set
            {
                // Only increases are queued. For example, going from 5 to 8 queues 3. A decrease
                // or an unchanged value updates m_Count silently, and the text catches up at the
                // end of the next animation run or on InitCount.
                int increasingCount = value - m_Count;
                m_Count = value;
                if (increasingCount > 0)
                {
                    m_AnimationQueue.Enqueue(increasingCount);

                    // A new run starts only when none is already draining the queue; an active run
                    // picks up the new entry itself.
                    if (null == m_Coroutine && null != TextAnimator && null != Text && isActiveAndEnabled)
                    {
                        m_Coroutine = StartCoroutine(AnimateCount());
                    }
                }
                return;
            }

            get
            {
                return m_Count;
            }
        }

        private int m_Count;
        private int m_CurrentCount;
        private Queue<int> m_AnimationQueue;
        private Coroutine m_Coroutine;

        private readonly int m_AnimationHash = Animator.StringToHash("GamePlayTAni");
        private Animator TextAnimator;

        private void Awake()
        {
            m_AnimationQueue = new Queue<int>();
            TextAnimator = GetComponent<Animator>();
        }

        private void OnEnable()
        {
            if (null == m_Coroutine && m_AnimationQueue.Count > 0 && null != TextAnimator && null != Text)
            {
                m_Coroutine = StartCoroutine(AnimateCount());
            }
        }

        private void OnDisable()
        {
            if (null != m_Coroutine)
            {
                StopCoroutine(m_Coroutine);
                m_Coroutine = null;
            }
        }

        private void Start()
        {
        }

        public void InitCount(int newCount)
        {
            if (null != Text)
            {
                // The shown value and the stored total are set together, so no animation is
                // pending for the difference.
                m_CurrentCount = m_Count = newCount;
                Text.text = m_CurrentCount.ToString();
            }
            return;
        }

        public IEnumerator AnimateCount()
        {
            // The wait is read once, from the state that is current when the run starts, and every
            // step reuses it.
            float duration = TextAnimator.GetCurrentAnimatorStateInfo(0).length;
            while (m_AnimationQueue.Count > 0)
            {
                // The shown value advances by the queued amount before the text updates, so
                // stopping mid-run leaves it at a consistent partial total.
                m_CurrentCount += m_AnimationQueue.Dequeue();
                Text.text = m_CurrentCount.ToString();
                TextAnimator.Play(m_AnimationHash, -1, 0f);
                yield return new WaitForSeconds(duration);
            }
            // This final sync makes the text equal m_Count, even if decreases were set while the
            // steps were playing.
            m_CurrentCount = m_Count;
            Text.text = m_CurrentCount.ToString();
            m_Coroutine = null;
            yield break;
        }
    }
}
