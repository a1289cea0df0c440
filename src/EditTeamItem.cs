/*
 * Renders one team's slots into the team-editing UI and lets the player reorder members by
 * long-press dragging a hero face onto another. Assigning Team calls UpdateTeamInfo, which fills
 * the cost and HP totals, the leader's active-skill panel, and for each slot the face, ability
 * icon, cooldown overlay, gem row, helper mark and a click route to the hero detail page. When a
 * drag ends, OnLongPressDragLeave finds the face under the drop point, stores a clone of the team
 * in TempTeam before the first swap, swaps the two slots and redraws. It then raises
 * OnSwitchMemberSuccess, or reruns verification and offers to swap back.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class EditTeamItem : MonoBehaviour
    {
        /// <summary>
        /// Backing field for Team; assign through the property so the UI is redrawn.
        /// </summary>
        private TeamInfo m_TeamInfo;

        /// <summary>
        /// The setter always redraws, so reassigning the same team forces a refresh, and assigning
        /// null blanks the faces through ResetData.
        /// </summary>
        public TeamInfo Team
        {
            get
            {
                return m_TeamInfo;
            }
            set
            {
                m_TeamInfo = value;
                UpdateTeamInfo();
            }
        }

        /// <summary>
        /// Per-slot arrays share the slot index; UpdateTeamInfo stops at HeroFace.Length, so the
        /// other per-slot arrays need at least that many entries.
        /// </summary>
        public Image[] HeroFace = new Image[6];
        public HorizontalLayoutGroup[] HeroGems = new HorizontalLayoutGroup[6];
        public Image[] AbilityIcon = new Image[6];
        public Image[] AbilityIconBlackFill = new Image[6];
        /// <summary>
        /// Indexed by slot minus one: entry 0 belongs to slot 1, and slot 0 has no helper mark.
        /// </summary>
        public Image[] HelperMarks = new Image[5];
        public Animator[] HelperAnimator = new Animator[5];

        public GameObject[] CoolDowns = new GameObject[6];
        public Text[] CoolDownTexts = new Text[6];

        public Text TeamSkillName;
        public Image TeamSkillImage;
        public Text TeamSkillCostMP;
        public Text TeamSkillDescription;
        public Image TeamSkillBG1;
        public Image TeamSkillBG2;

        public Text TotalHPText;
        public Text TotalCost;

        public UISlideDetector SlideDetector;

        /// <summary>
        /// Rebuilds every visible element from Team and can be called repeatedly, because existing
        /// gem images are reused or trimmed rather than rebuilt.
        /// </summary>
        public void UpdateTeamInfo()
        {
            // All marks are hidden first; only slots that currently hold a helper switch theirs
            // back on in the loop below.
            foreach (var i in HelperMarks)
            {
                if (i != null)
                    i.gameObject.SetActive(false);
            }

            // Records whether any helper animator is already running; if one is, this pass enables
            // no more. Animators are never disabled here.
            bool animating = false;
            foreach (var i in HelperAnimator)
            {
                if (null != i)
                    animating |= i.enabled;
            }

            // With no team, only the faces and totals are reset; the skill panel and per-slot
            // icons keep their current state.
            if (Team == null)
            {
                ResetData();
                return;
            }

            // Shown as "team cost / player cost", with the team total truncated to int.
            SetCostText((int)Team.TotalCost, PlayerSystem.Instance.PlayerInfo.Cost);
            SetHPText((int)Team.TotalHP);
            // The six skill-panel parts are shown only when the leader has an active-skill object,
            // and hidden together otherwise.
            if (null != Team.Leader && null != Team.Leader.ActiveSkillInfoObject)
            {
                TeamSkillCostMP.gameObject.SetActive(true);
                TeamSkillImage.gameObject.SetActive(true);
                TeamSkillName.gameObject.SetActive(true);
                TeamSkillDescription.gameObject.SetActive(true);
                TeamSkillBG1.gameObject.SetActive(true);
                TeamSkillBG2.gameObject.SetActive(true);
                // Without an icon name the icon is blanked and the MP text emptied, but the name
                // and description below are still filled.
                if (!string.IsNullOrEmpty(Team.Leader.ActiveSkillInfoObject.IconName))
                {
                    // The callback resizes the image to its sprite's native size once the load
                    // completes.
                    ContentResLoadManager.Instance.LoadImage(Team.Leader.ActiveSkillInfoObject.IconName, TeamSkillImage,
                        (image) =>
                        {
                            image.SetNativeSize();
                        });
                    TeamSkillCostMP.text = string.Format("MP {0}", Team.Leader.ActiveSkillInfoObject.RequiredActionPoint.ToString());
                }
                else
                {
                    TeamSkillImage.sprite = UIImageFormat.EmptySprite;
                    TeamSkillCostMP.text = string.Empty;
                }
                TeamSkillDescription.text = Team.Leader.ActiveSkillInfoObject.Description;
                TeamSkillName.text = Team.Leader.ActiveSkillInfoObject.Name;
            }
            else
            {
                TeamSkillCostMP.gameObject.SetActive(false);
                TeamSkillImage.gameObject.SetActive(false);
                TeamSkillName.gameObject.SetActive(false);
                TeamSkillDescription.gameObject.SetActive(false);
                TeamSkillBG1.gameObject.SetActive(false);
                TeamSkillBG2.gameObject.SetActive(false);
            }


            // Bounded by both MemberCount and the number of faces; with 7 members and 6 faces the
            // loop ends after slot 5.
            for (int i = 0; i < Team.MemberCount; ++i)
            {
                if (i >= HeroFace.Length)
                    break;

                var member = Team.GetMemberInfoBySlotIndex(i);
                HeroInfo hero = null;
                if (null != member)
                    hero = member.Info;

                // A helper in slot 3 lights HelperMarks[2]; a helper in slot 0 gets no mark.
                if (null != member && member.IsHelper && i > 0 && null != HelperMarks[i - 1])
                {
                    HelperMarks[i - 1].gameObject.SetActive(true);
                    // Enabled only when no helper animator was running at the start of this call.
                    if (!animating && null != HelperAnimator[i - 1])
                    {
                        HelperAnimator[i - 1].enabled = true;
                    }
                }

                // A slot with no member, or a member without Info, goes to the blanking branch
                // below.
                if (hero != null)
                {
                    ContentResLoadManager.Instance.LoadImage(hero.Image, HeroFace[i], null);

                    AbilityIcon[i].gameObject.SetActive(member.SelectAbility != null);
                    if (member.SelectAbility != null)
                        ContentResLoadManager.Instance.LoadImage(member.SelectAbility.IconName, AbilityIcon[i],
                            (image) =>
                            {
                                image.SetNativeSize();
                            });

                    CoolDowns[i].gameObject.SetActive(member.SelectAbility != null);

                    if (member.SelectAbility != null)
                    {
                        // A positive CDTime runs the overlay animator and makes the black fill and
                        // countdown text opaque; at 0 both become fully transparent, though the
                        // text still receives "0".
                        var animator = CoolDowns[i].gameObject.GetComponent<Animator>();
                        if (null != animator)
                        {
                            animator.enabled = (member.SelectAbility.CDTime > 0f);
                        }

                        Color col = AbilityIconBlackFill[i].color;
                        col.a = (member.SelectAbility.CDTime > 0f) ? 1f : 0f;
                        AbilityIconBlackFill[i].color = col;

                        col = CoolDownTexts[i].color;
                        col.a = (member.SelectAbility.CDTime > 0f) ? 1f : 0f;
                        CoolDownTexts[i].color = col;

                        CoolDownTexts[i].text = member.SelectAbility.CDTime.ToString();
                    }

                    // The drag callbacks are assigned, not added, so repeated redraws leave one
                    // handler each.
                    LongPressDragDropClone lcs = HeroFace[i].GetComponent<LongPressDragDropClone>();
                    if (lcs != null)
                    {
                        lcs.enabled = true;
                        lcs.EnableDrag = i > -1;
                        lcs.OnLongPressDragEnter = OnLongPressEnter;
                        lcs.OnLongPressDragLeave = OnLongPressDragLeave;
                    }

                    // The component is added on first need and reused; a click on the face opens
                    // HeroDetailPage in the Content page system.
                    ButtonReference br = HeroFace[i].GetComponent<ButtonReference>();
                    if (br == null)
                        br = HeroFace[i].gameObject.AddComponent<ButtonReference>();
                    if (br != null)
                    {
                        br.PageSystem = UIPageManager.Instance.GetPageSystem("Content");
                        // Helpers are addressed by their owner's PlayerID as "id: <PlayerID>", own
                        // heroes by their GUID string.
                        if (member.IsHelper)
                            br.PageID = string.Format("id: {0}", member.HelperInfo.PlayerID);
                        else
                            br.PageID = hero.GUID.ToString();
                        br.PageName = "HeroDetailPage";
                        br.PageInAnimationHash = UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU;
                        br.PageOutAnimationHash = UIUtility.UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT;
                        br.SetClickDetector();
                    }

                    // Existing gem images are re-skinned, missing ones are created and surplus
                    // ones destroyed from the end; with 2 images and 4 gems, images 0 and 1 are
                    // updated and two new ones are created.
                    if (member.SelectAbility != null)
                    {
                        for (int g = 0; g < member.SelectAbility.ConsumedGemIDList.Count; g++)
                        {
                            var gemid = member.SelectAbility.ConsumedGemIDList[g];
                            // CreateGem parents the new object immediately, so childCount grows by
                            // one and the next gem is compared against the new count.
                            if (g > HeroGems[i].transform.childCount - 1)
                            {
                                CreateGem(gemid, HeroGems[i]);
                            }
                            else
                            {
                                var child = HeroGems[i].transform.GetChild(g);
                                var img = child.GetComponent<Image>();
                                UIImageFormat.SetGemImage(gemid, img);
                            }
                        }

                        // Destroy takes effect at the end of the frame, so childCount stays fixed
                        // in this loop; with 5 images and 3 gems it removes children 4 and then 3.
                        if (HeroGems[i].transform.childCount > member.SelectAbility.ConsumedGemIDList.Count)
                        {
                            var remove_count = HeroGems[i].transform.childCount -
                                               member.SelectAbility.ConsumedGemIDList.Count;

                            for (int r = 0; r < remove_count; r++)
                            {
                                UnityEngine.GameObject.Destroy(
                                    HeroGems[i].transform.GetChild(HeroGems[i].transform.childCount - 1 - r).gameObject);
                            }
                        }
                    }
                    else
                    {
                        // Deferred destruction keeps child indices stable while every gem image is
                        // removed.
                        for (int g = 0; g < HeroGems[i].transform.childCount; g++)
                        {
                            GameObject.Destroy(HeroGems[i].transform.GetChild(g).gameObject);
                        }
                    }
                }
                else
                {
                    // Empty slot: blank face, hidden ability and cooldown, dragging disabled and
                    // gems cleared; its helper mark stays hidden from the reset at the top.
                    HeroFace[i].sprite = UIImageFormat.EmptySprite;
                    AbilityIcon[i].gameObject.SetActive(false);

                    CoolDowns[i].gameObject.SetActive(false);

                    LongPressDragDropClone lcs = HeroFace[i].GetComponent<LongPressDragDropClone>();
                    if (lcs != null)
                        lcs.enabled = false;

                    for (int g = 0; g < HeroGems[i].transform.childCount; g++)
                    {
                        GameObject.Destroy(HeroGems[i].transform.GetChild(g).gameObject);
                    }
                }
            }
        }

        /// <summary>
        /// Invoked after a successful swap, once the UI has already been redrawn.
        /// </summary>
        public System.Action OnSwitchMemberSuccess;

        void OnLongPressEnter(Vector2 anchoredPosition, GameObject source)
        {
            AudioManager.Instance.PlaySound(AudioManager.EventType.PickupIcon);
        }

        /// <summary>
        /// The drop position is compared with each face's anchored position and counts as a hit
        /// when it lies within half the face's width and height. For a 100x100 face at (200,0), a
        /// drop at (240,30) gives a difference of (40,30), both under 50, so it hits; the first
        /// face hit ends the search.
        /// </summary>
        void OnLongPressDragLeave(Vector2 anchoredPosition, GameObject source)
        {
            for (int i = 0; i < HeroFace.Length; ++i)
            {
                Image image = HeroFace[i];
                if (image == null)
                    continue;

                RectTransform rectTransform = image.transform as RectTransform;

                Vector3[] corners = new Vector3[4];
                rectTransform.GetWorldCorners(corners);

                Vector2 diff = anchoredPosition - rectTransform.anchoredPosition;
                if ((Mathf.Abs(diff.x) < Mathf.Abs(rectTransform.rect.width) / 2.0f) &&
                    (Mathf.Abs(diff.y) < Mathf.Abs(rectTransform.rect.height) / 2.0f))
                {
                    if (Team != null)
                    {
                        // Finds the face that started the drag; its index is the source slot and
                        // the face hit is the target slot.
                        for (int k = 0; k < HeroFace.Length; ++k)
                        {
                            if (HeroFace[k] != null && HeroFace[k].gameObject == source)
                            {
                                // Only the first swap stores a snapshot; later swaps keep that
                                // first clone.
                                if (Team.TempTeam == null)
                                    Team.TempTeam = Team.Clone();

                                int from = k;
                                int to = i;
                                var success = Team.SwitchMember(from, to);

                                // Checked after the swap, so the sound plays only when two
                                // different slots were both occupied.
                                if (from != to && Team.GetMemberInfoBySlotIndex(from) != null && Team.GetMemberInfoBySlotIndex(to) != null)
                                {
                                    AudioManager.Instance.PlaySound(AudioManager.EventType.SwappedTeamPosition);
                                }
                                // Redrawn before the result is handled, so a rejected swap is
                                // visible until the player confirms the error.
                                UpdateTeamInfo();

                                if (success)
                                {
                                    if (OnSwitchMemberSuccess != null)
                                        OnSwitchMemberSuccess();
                                }
                                else
                                {
                                    // If verification throws, an error box is shown and OK swaps
                                    // the two slots back and redraws; if it does not throw,
                                    // nothing more happens.
                                    try
                                    {
                                        TeamSystem.Instance.VerifyEditedTeams();
                                    }
                                    catch (TeamInfo.VerifyTeamDataException e)
                                    {
                                        UIUtility.ShowOKPage("id_error", e.ToString(),
                                            new MessageBoxComponent.HandleOKEvent(() =>
                                            {
                                                Team.SwitchMember(to, from);

                                                UpdateTeamInfo();
                                            }), MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
                                    }
                                }
                            }
                        }
                    }

                    // Plays on any hit on a face, whether or not a swap took place.
                    AudioManager.Instance.PlaySound(AudioManager.EventType.DropIcon);
                    break;
                }
            }
        }

        /// <summary>
        /// Gives each face a zero-sized sprite built from the white texture and zeroes both totals.
        /// </summary>
        public void ResetData()
        {
            foreach (var i in HeroFace)
                i.sprite = Sprite.Create(Texture2D.whiteTexture, new Rect(), Vector2.zero);
            SetCostText(0, PlayerSystem.Instance.PlayerInfo.Cost);
            SetHPText(0);
        }

        private void SetCostText(int teamCost, int playerCost)
        {
            TotalCost.text = string.Format("{0} / {1}", teamCost, playerCost);
        }

        private void SetHPText(int teamHP)
        {
            TotalHPText.text = string.Format("{0}", teamHP);
        }

        /// <summary>
        /// Adds a 25x25 gem image under the row; a null row adds nothing.
        /// </summary>
        private void CreateGem(int gemID, HorizontalLayoutGroup layoutGroup)
        {
            if (layoutGroup != null)
            {
                GameObject gem = new GameObject("gem");
                gem.transform.SetParent(layoutGroup.transform);
                // The scale is reset after parenting so the gem is not shrunk or enlarged to keep
                // its previous world scale.
                gem.transform.localScale = Vector3.one;

                var layout = gem.AddComponent<LayoutElement>();
                layout.ignoreLayout = false;
                layout.preferredWidth = 25f;
                layout.preferredHeight = 25f;

                var img = gem.AddComponent<Image>();
                UIImageFormat.SetGemImage(gemID, img);
            }
        }
    }
}
