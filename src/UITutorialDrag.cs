using System.Collections.Generic;

using UnityEngine;
using HutongGames.PlayMaker;

namespace GalriVo.Inverse
{
    /// <summary>
    /// A tutorial step that has the player drag a hero of the edited team to another slot of the
    /// team wheel. The source slot is focused under the mask with a hint effect; the step finishes
    /// when the drop swaps two members (EditTeamItem.OnSwitchMemberSuccess).
    /// </summary>
    [ActionCategory("UI")]
    [Tooltip("UI Tutorial Drag")]
    public class UITutorialDrag : FsmStateAction
    {
        public FsmBool ShowMessageBox;

        public FsmString MessageText;

        public FsmFloat MessageBoxYOffset;

        /// <summary>
        /// effect prefab.
        /// </summary>
        public FsmGameObject EffectObject;

        /// <summary>
        /// Slot number, on the team wheel, of the hero to drag.
        /// </summary>
        public FsmString TargetID;

        public FsmBool DisableButtons = false;

        public FsmVector3 EffectOffset;

        private TutorialOKPage m_OKPage;

        private bool IsMessgeBoxCreated;

        private EditTeamItem m_TargetItem;

        private LongPressDragDropClone m_TargetDrag;

        /// <summary>
        /// Real effect object.
        /// </summary>
        private GameObject m_Effect;

        private bool m_IsInit;

        private bool m_WaitForAnimatorFinish;

        public override void OnEnter()
        {
            m_IsInit = false;
            IsMessgeBoxCreated = false;
            m_TargetItem = null;
            m_TargetDrag = null;

            if (DisableButtons.Value)
            {
                UIPageManager.Instance.EnalbePageButtons(!DisableButtons.Value); //! Disable Buttons
            }
        }

        /// <summary>
        /// Setup waits until every page system is idle and retries each frame until the slot
        /// exists.
        /// </summary>
        public override void OnUpdate()
        {
            if (!m_IsInit && UIPageManager.Instance.IsAllPageSystemIdle())
            {
                if (!IsMessgeBoxCreated)
                {
                    InitMessageBox();
                }

                if (!m_WaitForAnimatorFinish)
                {
                    Init();
                }
            }

            if (m_WaitForAnimatorFinish)
            {
                if (null != m_OKPage && m_OKPage.IsAnimating)
                {
                    return;
                }

                if (ShowMessageBox.Value)
                {
                    UIUtility.ShowTutorialOKPage(MessageText.Value, MessageText.Value, null, MessageBoxYOffset.Value);
                }
                IsMessgeBoxCreated = true;

                m_WaitForAnimatorFinish = false;
                Init();
            }
        }

        public override void OnExit()
        {
            // Leaving the state another way drops the hook and the hint.
            Release();
        }

        /// <summary>
        /// Finds the slot's drag source on the EditTeamItem that shows the team being edited.
        /// </summary>
        private void Init()
        {
            if (m_IsInit)
            {
                return;
            }

            int slotNum = 0;
            if (string.IsNullOrEmpty(TargetID.Value) || !int.TryParse(TargetID.Value, out slotNum) || slotNum < 0)
            {
                return;
            }

            EditTeamPage editTeamPage = UIPageManager.Instance.GetActivePage<EditTeamPage>();
            if (editTeamPage == null || editTeamPage.TeamUI == null)
            {
                return;
            }
            TeamInfo teamInfo = editTeamPage.TeamUI.CurrentTeam;

            List<EditTeamItem> editTeamItems = UIPageManager.Instance.GetComponentsOnPages<EditTeamItem>();
            foreach (EditTeamItem editTeamItem in editTeamItems)
            {
                if (editTeamItem.Team == teamInfo && slotNum < editTeamItem.HeroFace.Length && editTeamItem.HeroFace[slotNum] != null)
                {
                    m_TargetDrag = editTeamItem.HeroFace[slotNum].GetComponent<LongPressDragDropClone>();
                    if (m_TargetDrag != null)
                    {
                        m_TargetItem = editTeamItem;
                    }
                    break;
                }
            }

            if (m_TargetItem == null || m_TargetDrag == null)
            {
                return;
            }

            //!Register Action.
            m_TargetDrag.EnableDrag = true;
            m_TargetItem.OnSwitchMemberSuccess += OnActionFinish;

            // Only the source slot takes pointer events; the drop is found by position.
            UIPageManager.Instance.FocusButtonOrEvent(null, m_TargetDrag);

            //! Instantiate effect
            if (null != EffectObject.Value)
            {
                m_Effect = GameObject.Instantiate(EffectObject.Value) as GameObject;
                m_Effect.transform.SetParent(UIPageManager.Instance.transform, false);
                // Drawn above the tutorial mask, as for a tutorial click.
                Canvas canvas = m_Effect.GetComponent<Canvas>();
                if (canvas == null)
                {
                    canvas = m_Effect.AddComponent<Canvas>();
                }
                canvas.overrideSorting = true;
                canvas.sortingLayerName = "MessageBox";

                RectTransform rectTrans = m_TargetDrag.transform as RectTransform;
                if (rectTrans != null)
                {
                    Vector3[] worldCorners = new Vector3[4];
                    rectTrans.GetWorldCorners(worldCorners);
                    m_Effect.transform.position = worldCorners[3] + EffectOffset.Value;
                }
                else
                {
                    m_Effect.transform.position = m_TargetDrag.transform.position + EffectOffset.Value;
                }
                m_Effect.transform.localScale = Vector3.one;
            }
            else
            {
                Debug.LogWarning(string.Format("EffectObject is null State Name: {0}", Fsm.ActiveStateName));
            }

            m_IsInit = true;
        }

        private void InitMessageBox()
        {
            m_OKPage = UIPageManager.Instance.GetPage<TutorialOKPage>();
            if (m_OKPage != null && (null == m_OKPage.PageAnimator || !m_OKPage.IsAnimating))
            {
                if (ShowMessageBox.Value)
                {
                    m_OKPage.ChangePageContent(MessageText.Value, null, MessageBoxYOffset.Value);
                }
                else
                {
                    m_OKPage.HidePage();
                }
                IsMessgeBoxCreated = true;
            }
            else
            {
                // No bubble yet, or one still animating: OnUpdate shows it once the animation ends.
                m_WaitForAnimatorFinish = true;
            }
        }

        private void Release()
        {
            if (m_TargetItem != null)
            {
                m_TargetItem.OnSwitchMemberSuccess -= OnActionFinish;
                m_TargetItem = null;
            }
            m_TargetDrag = null;

            GameObject.Destroy(m_Effect);
            m_Effect = null;
        }

        /// <summary>
        /// Runs when the player's drop swapped two members of the team.
        /// </summary>
        private void OnActionFinish()
        {
            Release();

            // Close Tutorial Mask
            UIPageManager.Instance.AutoCloseMask(Fsm);

            m_OKPage = UIPageManager.Instance.GetPage<TutorialOKPage>();
            if (m_OKPage != null)
            {
                m_OKPage.CheckAction(Fsm);
            }

            UIPageManager.Instance.EnalbePageButtons(true); //! Enable buttons

            Finish();
        }
    }
}
