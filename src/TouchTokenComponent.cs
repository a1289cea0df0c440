/*
 * A single-holder token: a non-null owner acquires it, and only that same owner can release it or
 * be reported as holding it.
 */
using UnityEngine;
using System;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/TouchTokenComponent")]
    public class TouchTokenComponent : MonoBehaviour
    {
        public bool IsInUsed
        {
            get;
            private set;
        }

        private UnityEngine.Object m_CurrentTokenOwner;

        /// <summary>
        /// Returns false for a null owner or when the token is already held, including when the
        /// caller itself already holds it.
        /// </summary>
        public bool Aquire(UnityEngine.Object owner)
        {
            if (null != owner && !IsInUsed)
            {
                m_CurrentTokenOwner = owner;
                IsInUsed = true;

                return true;
            }

            return false;
        }

        public bool IsHolding(UnityEngine.Object owner)
        {
            return null != owner && IsInUsed && (m_CurrentTokenOwner == owner);
        }

        public void Release(UnityEngine.Object owner)
        {
            // A release by anyone other than the current holder is ignored, and the token stays
            // held.
            if (IsInUsed && owner == m_CurrentTokenOwner)
            {
                Reset();
            }
        }

        private void Reset()
        {
            IsInUsed = false;
            m_CurrentTokenOwner = null;
        }
    }
}
