/*
 * Drives the team-editing page: it shows up to five team slots beside a hero bag and lets the
 * player rearrange the team by tapping. A tap on a slot followed by a tap on another slot or on a
 * bag card swaps or replaces heroes. A tap on a bag card marks it in BagUI.MarkItems, and a later
 * tap on a slot places it there. SelectCondition holds which step the player is in, SelectedObject
 * holds the tapped slot, and m_mapImageIndex ties each display position to a team slot index.
 * After each tap, CheckLeaderValidation blocks the slots that may not be used, and RefreshTeam
 * redraws slots, texts and bag blocks from Team.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace GalriVo.Inverse
{
    public class TeamMemberPage : UIPage
    {
        /// <summary>
        /// Hero bag shown beside the team. InitPageContent configures it and routes its tap and
        /// long-press callbacks to this page, and RefreshTeam, CheckLeaderValidation and
        /// UpdateTeamCostBlock use its block and mark lists.
        /// </summary>
        public BagUI BagUI;
        public RectTransform SelectImage; // this is used to identify which image is selected

        /// <summary>
        /// Step of the two-tap exchange. NO_SELECT_OBJECT waits for a first tap, and
        /// MEMBER_OBJECT_SELECT means a slot was tapped and SelectedObject holds it.
        /// BAG_OBJECT_SELECT means a bag card was tapped; that card is tracked only in
        /// BagUI.MarkItems, never in SelectedObject.
        /// </summary>
        public enum Condition
        {
            NO_SELECT_OBJECT,
            MEMBER_OBJECT_SELECT,
            BAG_OBJECT_SELECT
        };

        // this List is used to refresh the team info
        public Image[] Members = new Image[5];
        /// <summary>
        /// Parallel to Members: entry j of Members, RankImages and ClassImages belongs to the same
        /// display position, and UpdateTeamInfo groups the three together.
        /// </summary>
        public Image[] RankImages = new Image[5];
        public Image[] ClassImages = new Image[5];

        /// <summary>
        /// Positions inside each three-image group stored in m_mapImageIndex; COUNT is the group
        /// size used to allocate that array.
        /// </summary>
        enum ItemImageIndex
        {
            ICON = 0,
            RANK,
            CLASS,
            COUNT
        }

        // these used to display the team member pos
        public RectTransform[] Places = new RectTransform[4];

        /// <summary>
        /// Starts as NO_SELECT_OBJECT, the enum default, and is changed only by the two tap
        /// handlers.
        /// </summary>
        public Condition SelectCondition { get; private set; }
        public Text HPText;
        public Text CostText;

        /// <summary>
        /// Team being edited, taken from the first page content entry. When there is no content it
        /// stays null, and UpdateTeamInfo and RefreshTeam then skip all slot work.
        /// </summary>
        public TeamInfo Team { get; private set; }
 
        // this is used to identify which image is selected
        private GameObject m_SelectObj = null;
        /// <summary>
        /// Setting this moves the highlight. The old highlight is hidden first. If the new object
        /// is one of the Members icons, SelectImage is reparented under it and shown, and the
        /// setter returns. Any other non-null object is treated as a bag card, and its BagItem
        /// background is switched on instead. Setting null only hides the highlight of a previously
        /// selected slot.
        /// </summary>
        public GameObject SelectedObject
        {
            get { return m_SelectObj; }
            private set
            {
                // clear last shader for select image
                if (m_SelectObj != null)
                {
                    SelectImage.gameObject.SetActive(false);
                }
                m_SelectObj = value;

                if (m_SelectObj != null)
                {
                    Image objImage = m_SelectObj.GetComponent<Image>();
                    foreach (Image memberImage in Members)
                    {
                        if (objImage == memberImage)
                        {
                            // set UI to member selected, need refresh bag
                            RectTransform memberRect = m_SelectObj.transform as RectTransform;
                            SelectImage.SetParent(memberRect);
                            // With a zero anchored position, the point 65% of the way up the
                            // highlight lands on its anchor inside the slot icon.
                            SelectImage.pivot = new Vector2(0.5f, 0.65f);
                            SelectImage.anchoredPosition = Vector2.zero;
                            SelectImage.gameObject.SetActive(true);
                            return;
                        }
                    }

                    // select image is not a member, set select condition bag item selected
                    UIImageFormat.UpdateBagItemBackground(true, objImage.GetComponentInParent<BagItem>());
                }
            }
        }


        /// <summary>
        /// Maps each display position to its icon, rank and class images and to the team slot index
        /// shown there. UpdateTeamInfo fills it; until then every entry is the default pair with a
        /// null Key. Its size is fixed at five, matching the default Members length.
        /// </summary>
        private KeyValuePair<Image[], int>[] m_mapImageIndex = new KeyValuePair<Image[], int>[5];

        /// <summary>
        /// The bag is set to list heroes only, with a clean button and no empty frames. InitData
        /// runs before UpdateTeamInfo because RefreshTeam, called from there, marks the team's
        /// heroes as blocked in that bag. The highlight is hidden afterwards so that no slot
        /// appears selected when the page opens.
        /// </summary>
        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            if (BagUI != null)
            {
                BagUI.ShowHero = true;
                BagUI.AddCleanButton = true;
                BagUI.ShowMaterial = false;
                BagUI.ShowEquipment = false;
                BagUI.ShowEmptyFrame = false;
                BagUI.InitData();
                BagUI.OnSourceClick = OnBagItemClick;
                BagUI.OnLongTermPressEnter = OnBagItemLongTernPress;
            }

            // Content with no entries leaves Team null and the slots unfilled.
            if (pageContent.Count > 0)
            {
                Team = pageContent[0] as TeamInfo;
                UpdateTeamInfo();
            }

            if (SelectImage != null)
                SelectImage.gameObject.SetActive(false);

            SetOuterButtons();
        }

        // Update Team field data (team member data)
        public void UpdateTeamInfo()
        {
            // Rebuilds m_mapImageIndex and the slot markers, then redraws. Each display position
            // normally shows the slot with the same index. From the first empty slot onward,
            // nSkipNum can shift every position up by one.
            if (Team != null)                              // Skip INVALID_GUID filed
            {
                int nSkipNum = 0;
                for (int j = 0; j < Members.Length; j++)    // Init Members,RankImages,ClassImages map
                {
                    HeroInfo info = Team.GetHeroBySlotIndex(j);

                    // The shift is decided once, at the first empty slot j, and needs
                    // Members.Length - j filled slots after j. That is possible only when
                    // Team.MemberCount exceeds Members.Length. Example with five Members and six
                    // slots, where slot 0 is empty and slots 1 to 5 are filled: the count is 5,
                    // which equals 5 - 0, so positions 0 to 4 show slots 1 to 5.
                    if (info == null && nSkipNum == 0)
                    {
                        int nNextMemberCount = 0;
                        for (int i = j + 1; i < Team.MemberCount; ++i)
                        {
                            if (Team.GetHeroBySlotIndex(i) != null)
                            {
                                ++nNextMemberCount;
                            }
                        }

                        // fix Team Page Leader Problem.
                        // E.g., after Assign Hero and removed, HeroInfo's GUID is not INVALID_GUID
                        if (nNextMemberCount == (Members.Length - j))
                        {
                            nSkipNum = 1;
                        }
                    }

                    // A fresh three-image group is built on each call, and the stored value is the
                    // team slot this position shows.
                    m_mapImageIndex[j] = new KeyValuePair<Image[], int>(new Image[(int)ItemImageIndex.COUNT], j + nSkipNum);
                    m_mapImageIndex[j].Key[(int)ItemImageIndex.ICON] = Members[j];
                    m_mapImageIndex[j].Key[(int)ItemImageIndex.RANK] = RankImages[j];
                    m_mapImageIndex[j].Key[(int)ItemImageIndex.CLASS] = ClassImages[j];
                }

                // Position 0 has no marker. Positions 1 to 4 rotate Places[0] to Places[3] about z
                // by -60 degrees for each slot beyond slot 1. Example: position 2 showing slot 3
                // turns Places[1] to -120 degrees, while a position showing slot 1 stays at 0.
                for (int i = 1; i < m_mapImageIndex.Length; ++i)
                {
                    int nMemberIndex = m_mapImageIndex[i].Value;

                    // Guards against a Places array shorter than four and against unassigned
                    // entries.
                    if (i - 1 < Places.Length && Places[i - 1] != null)
                    {
                        Places[i - 1].localRotation = Quaternion.Euler(0, 0, -60 * (nMemberIndex - 1));
                    }
                }

                RefreshTeam();
            }
        }

        // Refresh Team Grid UI by current user's team data
        public void RefreshTeam()
        {
            // Resets the clean button, the bag blocks and the marked card before redrawing. Blocks
            // from UpdateTeamCostBlock and the mark set by OnBagItemClick therefore do not survive
            // a redraw. SelectedObject and SelectCondition are left for the caller to reset. BagUI
            // is used here without a null check.
            BagUI.BlockCleanButton = false; // reset clean 
            BagUI.BlockItems.Clear(); // reset block items
            BagUI.MarkItems.Clear();

            if (Team != null)
            {
                // HP is shown truncated to a whole number. Cost is shown as the team total over
                // PlayerInfo.Cost, for example "42/50".
                if (HPText != null) HPText.text = ((int)Team.TotalHP).ToString();
                if (CostText != null) CostText.text = String.Format("{0}/{1}", Team.TotalCost.ToString(), PlayerSystem.Instance.PlayerInfo.Cost.ToString());
                foreach (KeyValuePair<Image[], int> member in m_mapImageIndex)
                {
                    // Skips entries that UpdateTeamInfo has not filled yet.
                    if (member.Key != null)
                    {
                        UIImageFormat.UIImageGrounp imageGrounp = new UIImageFormat.UIImageGrounp();
                        imageGrounp.ActiveIcon = true;
                        imageGrounp.Icon = member.Key[(int)ItemImageIndex.ICON];
                        imageGrounp.Rank = member.Key[(int)ItemImageIndex.RANK];
                        imageGrounp.Class = member.Key[(int)ItemImageIndex.CLASS];

                        HeroInfo heroInfo = Team.GetHeroBySlotIndex(member.Value);

                        UIImageFormat.UpdateImagesWithHeroInfo(heroInfo, imageGrounp);

                        // Every hero on the team is blocked in the bag list, so it is not offered
                        // again for another slot.
                        if (heroInfo != null)
                        {
                            BagUI.SetItemBlock(heroInfo.GUID);
                        }

                        // The slot tap handler is re-enabled and re-bound on every redraw.
                        ClickDetector memberButton = member.Key[(int)ItemImageIndex.ICON].GetComponent<ClickDetector>();
                        if (memberButton != null)
                        {
                            memberButton.enabled = true;
                            memberButton.OnSourceClick = OnMemeberClick;
                        }
                    }
                }
            }

            BagUI.UpdateUI();
        }

        // Sort Cards
        public void SortCard(int sortType)
        {
            // sortType is cast straight to BagUI.SortType, so the integer must match one of that
            // enum's values.
            if (BagUI != null)
            {
                BagUI.SortCards((BagUI.SortType)sortType);
            }
        }
        /////// The below function is used to exchange our cards

        // user select team member
        private void OnMemeberClick(GameObject source, Vector2 pos)
        {
            // Advances the two-tap state machine for a tap on a slot. Each branch ends with
            // CheckLeaderValidation so the slot blocks match the new state, and the tap sound
            // plays after every branch.
            switch (SelectCondition)
            {
                // first select from team member
                case Condition.NO_SELECT_OBJECT:
                    {
                        SelectedObject = source;
                        SelectCondition = Condition.MEMBER_OBJECT_SELECT;
                        CheckLeaderValidation();
                        // Only this first slot tap narrows the bag by cost.
                        UpdateTeamCostBlock(source);
                        break;
                    }

                // there is a team member is selected before, current we select another team memeber to switch
                // the two team member position
                case Condition.MEMBER_OBJECT_SELECT:
                    {
                        SwitchMember(source);
                        SelectedObject = null;
                        SelectCondition = Condition.NO_SELECT_OBJECT;
                        CheckLeaderValidation();
                        break;
                    }

                // there is a bag item selected before, current we select a team member to change team member
                case Condition.BAG_OBJECT_SELECT:
                    {
                        // SelectedObject is null in this state, so ChangeMember takes the card
                        // from BagUI.MarkItems and places it in the tapped slot. If the mark was
                        // cleared by tapping the same card twice, the team stays unchanged.
                        ChangeMember(source);
                        SelectedObject = null;
                        SelectCondition = Condition.NO_SELECT_OBJECT;
                        CheckLeaderValidation();
                        break;
                    }
            }
            AudioManager.Instance.PlaySound(AudioManager.EventType.TagItem);
        }

        // user select bag card
        private void OnBagItemClick(GameObject source, Vector2 pos)
        {
            // A bag tap with nothing selected, or after another bag tap, makes that card the only
            // entry of BagUI.MarkItems, or clears the mark when the same card is tapped again. A
            // bag tap after a slot tap puts that card into the slot at once.
            switch (SelectCondition)
            {
                // first select bag item, set the selected items condition
                case Condition.NO_SELECT_OBJECT:
                case Condition.BAG_OBJECT_SELECT:
                    {
                        if (BagUI != null)
                        {
                            BagItem item = source.GetComponentInParent<BagItem>();
                            if (item != null)
                            {
                                // The tapped card is flagged as no longer new whether it is being
                                // marked or unmarked.
                                BagSystem.Instance.SetItemIsOld(item.Data.GUID);

                                if (!BagUI.MarkItems.Contains(item.Data))
                                {
                                    BagUI.MarkItems.Clear();
                                    BagUI.MarkItems.Add(item.Data);
                                }
                                else
                                {
                                    BagUI.MarkItems.Clear();
                                }

                                BagUI.UpdateUI();
                            }
                        }

                        // set select condition 
                        SelectCondition = Condition.BAG_OBJECT_SELECT;
                        // The state becomes BAG_OBJECT_SELECT even when the tap removed the mark.
                        // CheckLeaderValidation then finds nothing selected or marked and redraws
                        // the team.
                        CheckLeaderValidation();
                        break;
                    }
                case Condition.MEMBER_OBJECT_SELECT:
                    {
                        // SelectedObject holds the slot from the first tap and source is the bag
                        // card, so the first branch of ChangeMember does the replacement.
                        ChangeMember(source);
                        BagItem item = source.GetComponentInParent<BagItem>();
                        if (item != null)
                        {
                            BagSystem.Instance.SetItemIsOld(item.Data.GUID);
                        }
                        SelectedObject = null;
                        SelectCondition = Condition.NO_SELECT_OBJECT;
                        CheckLeaderValidation();
                        break;
                    }
            }
            AudioManager.Instance.PlaySound(AudioManager.EventType.TagItem);
        }

        // switch member position if select select member and current member
        private void SwitchMember(GameObject source)
        {
            // Looks up the team slot shown at the highlighted position and the one at the tapped
            // position. Tapping the same slot, or anything outside the slot icons, leaves the team
            // unchanged. RefreshTeam still runs in every case.
            if (SelectedObject != null && Team != null)
            {
                int indexA = -1;
                int indexB = -1;
                for (int i = 0; i < m_mapImageIndex.Length; i++)
                {
                    if (SelectedObject == m_mapImageIndex[i].Key[(int)ItemImageIndex.ICON].gameObject)
                    {
                        indexA = m_mapImageIndex[i].Value;
                    }

                    if (source == m_mapImageIndex[i].Key[(int)ItemImageIndex.ICON].gameObject)
                    {
                        indexB = m_mapImageIndex[i].Value;
                    }
                }

                if (indexA > -1 && indexB > -1 && indexA != indexB)
                {
                    // TempTeam is filled from Team.Clone() only while it is null, and always
                    // before the change below. The first edit on this page therefore decides what
                    // it holds.
                    if (Team.TempTeam == null)
                    {
                        Team.TempTeam = Team.Clone();
                    }

                    Team.SwitchMember(indexA, indexB);

                    AudioManager.Instance.PlaySound(AudioManager.EventType.SwappedTeamPosition);
                }
            }

            RefreshTeam();
        }

        // change the team member by the selected bag item
        private void ChangeMember(GameObject source)
        {
            // Works in two ways. When a slot is highlighted, source is a bag card and its hero
            // goes into that slot. Otherwise, if a card is marked, source is the tapped slot and
            // the marked card goes there. The RefreshTeam call in the first way clears MarkItems,
            // so the second way does not run after it.
            if (SelectedObject != null && Team != null)
            {
                int indexA = -1;
                for (int i = 0; i < m_mapImageIndex.Length; i++)
                {
                    if (SelectedObject == m_mapImageIndex[i].Key[(int)ItemImageIndex.ICON].gameObject)
                    {
                        indexA = m_mapImageIndex[i].Value;
                    }
                }

                if (indexA > -1)
                {
                    BagItem bagItem = source.GetComponentInParent<BagItem>();

                    if (bagItem != null && bagItem.Data != null)
                    {
                        if (Team.TempTeam == null)
                        {
                            Team.TempTeam = Team.Clone();
                        }

                        Team.AssignHero(indexA, null);
                        Team.AssignHero(indexA, bagItem.Data.HeroInfo);
                    }

                    RefreshTeam();
                    AudioManager.Instance.PlaySound(AudioManager.EventType.SwappedTeamPosition);
                }
            }

            if (BagUI != null && BagUI.MarkItems.Count > 0)
            {
                int index = -1;
                for (int i = 0; i < m_mapImageIndex.Length; i++)
                {
                    if (source == m_mapImageIndex[i].Key[(int)ItemImageIndex.ICON].gameObject)
                    {
                        index = m_mapImageIndex[i].Value;
                    }
                }

                if (index > -1)
                {
                    UICardItem markItem = BagUI.MarkItems[0];

                    if (markItem != null)
                    {
                        // A CleanItem card is assigned like a hero, using its HeroInfo. Other card
                        // types leave the team as it is, but the slots still redraw and the swap
                        // sound still plays.
                        switch (markItem.Type)
                        {
                            case UICardItem.CardItemType.Hero:
                            case UICardItem.CardItemType.CleanItem:
                                {
                                    if (Team.TempTeam == null)
                                    {
                                        Team.TempTeam = Team.Clone();
                                    }

                                    Team.AssignHero(index, null);
                                    Team.AssignHero(index, markItem.HeroInfo);
                                    break;
                                }
                        }
                    }

                    RefreshTeam();
                    AudioManager.Instance.PlaySound(AudioManager.EventType.SwappedTeamPosition);
                }
            }

        }

        // check current select gameobject is same hero in team
        private bool ContainsSameHeroInTeam(HeroInfo hero, out KeyValuePair<Image[], int> teamGameObject)
        {
            // Compares each mapped slot's hero using ==. Returns the first match's image group;
            // with no match, the out value is the default pair with a null Key.
            teamGameObject = default(KeyValuePair<Image[], int>);
            foreach (KeyValuePair<Image[], int> go in m_mapImageIndex)
            {
                if (Team.GetHeroBySlotIndex(go.Value) == hero)
                {
                    teamGameObject = go;
                    return true;
                }
            }

            return false;
        }

        // Check the leader
        private void CheckLeaderValidation()
        {
            // set select conditon bag item
            // reset UI
            foreach (KeyValuePair<Image[], int> member in m_mapImageIndex)
            {
                // Every slot starts unblocked. The steps below then add blocks, first for the
                // marked card and then for the highlighted slot.
                UIImageFormat.SetUIButtonBlock(member.Key, false);
            }

            // Check mark item:if the item cant put into team, I should block it.
            if (BagUI.MarkItems.Count > 0)
            {
                switch (BagUI.MarkItems[0].Type)
                {
                    // A marked CleanItem blocks only the position that shows team slot 0.
                    case UICardItem.CardItemType.CleanItem:
                        {
                            foreach (KeyValuePair<Image[], int> member in m_mapImageIndex)
                            {
                                if (member.Value == 0)
                                {
                                    UIImageFormat.SetUIButtonBlock(member.Key, true);
                                    break;
                                }
                            }
                            break;
                        }

                    case UICardItem.CardItemType.Hero:
                        {
                            // Hero Cost
                            int nMarkItemCost = BagUI.MarkItems[0].Cost;

                            // User's rest cost
                            int nRestCost = PlayerSystem.Instance.PlayerInfo.Cost - (int)Team.TotalCost;

                            // if the item is in the team already, don't block it
                            KeyValuePair<Image[], int> teamGameObject = new KeyValuePair<Image[], int>();
                            // A marked hero that is already in the team blocks only its own slot.
                            // Otherwise, each slot is blocked when the cost change of putting the
                            // card there exceeds the spare cost. Example: PlayerInfo.Cost 50 and a
                            // team total of 42 leave 8 spare. A card of cost 12 gives 7 for a slot
                            // holding a cost-5 hero, which stays open, and 12 for an empty slot,
                            // which is blocked.
                            if (ContainsSameHeroInTeam(BagUI.MarkItems[0].HeroInfo, out teamGameObject))
                            {
                                UIImageFormat.SetUIButtonBlock(teamGameObject.Key, true);
                            }
                            else
                            {
                                foreach (KeyValuePair<Image[], int> member in m_mapImageIndex)
                                {
                                    if (Team.GetHeroBySlotIndex(member.Value) == BagUI.MarkItems[0].HeroInfo)
                                    {
                                        UIImageFormat.SetUIButtonBlock(member.Key, true);
                                        continue;
                                    }

                                    HeroInfo currentCharacter = Team.GetHeroBySlotIndex(member.Value);
                                    int nExchangedTeamHeroCost = currentCharacter != null ? nMarkItemCost - currentCharacter.Cost : nMarkItemCost;
                                    if (nExchangedTeamHeroCost > nRestCost)
                                    {
                                        UIImageFormat.SetUIButtonBlock(member.Key, true);
                                    }
                                }
                            }

                            break;
                        }
                }
            }

            if (null != SelectedObject)
            {
                foreach (KeyValuePair<Image[], int> member in m_mapImageIndex)
                {
                    if (member.Key[(int)ItemImageIndex.ICON].gameObject == SelectedObject)
                    {
                        // clean item
                        if (member.Value == 0)
                        {
                            // When the highlighted slot is team slot 0, the clean button is
                            // blocked, and so is every other empty slot.
                            BagUI.BlockCleanButton = true;
                            BagUI.UpdateUI();

                            foreach (KeyValuePair<Image[], int> otherMember in m_mapImageIndex)
                            {
                                if (otherMember.Value != 0)
                                {
                                    HeroInfo tmepMember = Team.GetHeroBySlotIndex(otherMember.Value);
                                    if (tmepMember == null)
                                    {
                                        UIImageFormat.SetUIButtonBlock(otherMember.Key, true);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // When the highlighted slot is any other slot and it is empty, the
                            // position showing slot 0 is blocked.
                            HeroInfo tempMember = Team.GetHeroBySlotIndex(member.Value);
                            if (tempMember == null)
                            {
                                // just clean item put in here, otherwise block them
                                foreach (KeyValuePair<Image[], int> otherMember in m_mapImageIndex)
                                {
                                    if (otherMember.Value == 0)
                                    {
                                        UIImageFormat.SetUIButtonBlock(otherMember.Key, true);
                                        break;
                                    }
                                }
                            }
                        }

                        break;
                    }
                }
            }

            // reset unavaliable block
            if (null == SelectedObject && BagUI.MarkItems.Count == 0)
            {
                // With nothing highlighted and no card marked, a full redraw clears the leftover
                // bag blocks.
                RefreshTeam();
            }
        }

        /// <summary>
        /// Runs when the page becomes active again. The bag and the whole slot mapping are rebuilt
        /// from current data, and the outer buttons are set up again.
        /// </summary>
        public override void ReActivePage()
        {
            base.ReActivePage();
            if (null != BagUI)
            {
                BagUI.UpdateUI();
            }

            UpdateTeamInfo();

            SetOuterButtons();
        }

        private void OnBackButtonClick()
        {
            PopLastPage();

            AudioManager.Instance.PlaySound(AudioManager.EventType.ClickBack);
        }

        private void OnSortButtonClick(int sortType)
        {
            SortCard(sortType);
        }
        private void SetOuterButtons()
        {
            // Acts only when the owning page system is a ContentPageSystem. It clears the main
            // menu buttons, then shows the back button, the right button and the title with this
            // page's localized title. Finally it switches the right button to its sort option.
            ContentPageSystem pageSystem = PageSystem as ContentPageSystem;
            if (pageSystem != null)
            {
                // 因为Display RightButton Only in the TeamMember Setting Menu Page, So Reset Args
                pageSystem.ResetMainMenuButtons();

                pageSystem.BackButton.SetActive(true);
                pageSystem.RightButton.SetActive(true);
                pageSystem.Title.SetActive(true);
                pageSystem.SetTitleLocalizationID("id_title_teammemberpage");

                PageEdgeRightButton pageEdgeRightButton = pageSystem.RightButton.GetComponent<PageEdgeRightButton>();
                if (null != pageEdgeRightButton)
                {
                    pageEdgeRightButton.ShowSortOption();
                }
            }
        }

        public void OnRightButtonClick()
        {
            // do sort
            Transform PageSystemTransform = transform.parent;
            // The ContentPageSystem is looked up on the parent transform rather than through
            // PageSystem, and it is passed to SortTypePage as its only content entry. That page is
            // pushed without animation onto the page system named "Cover".
            ContentPageSystem pageSystem = PageSystemTransform.GetComponent<ContentPageSystem>();
            if (null != pageSystem)
            {
                UIPageSystem sortPage = UIPageManager.Instance.GetPageSystem("Cover");
                if (null != sortPage)
                {
                    ArrayList content = new ArrayList();
                    content.Add(pageSystem);

                    sortPage.PlayPageAnimation = false;
                    sortPage.PushPage("SortTypePage", "SortTypePage", true, content);
                }
            }
        }
        public override void PopLastPage()
        {
            if (null != PageSystem)
            {
                // Pops this page using the root animator's show-menu state and its hide-menu
                // fade-out state.
                PageSystem.PopPage(UIUtility.UI_ROOT_ANIMATOR_STATE_SHOWMENU, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
            }
        }

        private void OnBagItemLongTernPress(GameObject source, Vector2 position)
        {
            // Opens HeroDetailPage for hero cards and ItemDetailPage for other cards, on the
            // "Content" page system and keyed by the card's GUID. The fade-in and fade-out
            // animator states go both into the content list and into the push arguments.
            BagItem detailTarget = source.GetComponentInParent<BagItem>();
            if (detailTarget != null)
            {
                UIPageSystem tmepSystem = UIPageManager.Instance.GetPageSystem("Content");
                if (tmepSystem != null)
                {
                    string pageName = detailTarget.Data.IsHero ? "HeroDetailPage" : "ItemDetailPage";
                    ArrayList content = new ArrayList();
                    content.Add(UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_IN);
                    content.Add(UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);

                    tmepSystem.PushPage(pageName, detailTarget.Data.GUID.ToString(), false, content, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_IN, UIUtility.UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT);
                }
            }
        }

        // update Item Block
        protected void UpdateTeamCostBlock(GameObject source)
        {
            // Narrows the bag to cards that would fit the cost budget if they replaced the tapped
            // slot, taking that slot's hero cost off the team total first. Example: team total 42,
            // slot hero cost 10 and PlayerInfo.Cost 50 pass 32 and 50. An empty slot passes 42 and
            // 50.
            if (source != null && Team != null && BagUI != null)
            {
                int nIndex = -1;
                for (int i = 0; i < m_mapImageIndex.Length; ++i)
                {
                    if (source == m_mapImageIndex[i].Key[(int)ItemImageIndex.ICON].gameObject)
                    {
                        nIndex = m_mapImageIndex[i].Value;
                        break;
                    }
                }

                if (nIndex >= 0)
                {
                    HeroInfo selectedHero = Team.GetHeroBySlotIndex(nIndex);
                    if (selectedHero != null)
                    {
                        // Block bag item
                        // block hero bag item by Team's 
                        BagUI.BlockItemByCostWithClear((int)Team.TotalCost - selectedHero.Cost, PlayerSystem.Instance.PlayerInfo.Cost);
                    }
                    else
                    {
                        BagUI.BlockItemByCostWithClear((int)Team.TotalCost, PlayerSystem.Instance.PlayerInfo.Cost);
                    }
                }

                // block the items in team member's bag item view
                for (int i = 0; i < Team.MemberCount; ++i)
                {
                    // Afterwards, every hero in slots 0 to MemberCount - 1 is blocked in the bag,
                    // including slots that no display position shows.
                    HeroInfo selectedHero = Team.GetHeroBySlotIndex(i);
                    if (selectedHero != null)
                    {
                        BagUI.SetItemBlock(selectedHero.GUID);
                    }
                }

                BagUI.UpdateUI();
            }
        }
    }

}
