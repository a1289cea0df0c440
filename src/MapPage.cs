/*
 * Builds the world map page for one land from the level flow content. It loads the background
 * image, then creates an icon for each faction the player may see, each with an optional effect,
 * progress arrow and click handler. Init also queues the news popup until
 * ContentPageSystem.HasNewsShowed is set, queues a reward popup, and triggers the default
 * highlight button. Faction icons are children named from the faction's id and name, so a progress
 * refresh can find and replace them. Effects are tracked by weak reference, hidden when the page
 * ends and shown again on reactivation.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class MapPage : UIPage
    {
        public Image BackgroundImage;
        public GameObject FactionIconTemplate;
        public GameObject MapArrowTemplate;

        /// <summary>
        /// Land for m_MapID, taken from the level flow content's lands and also handed to
        /// LevelSystem. It stays null when the content is missing, and then no map is built.
        /// </summary>
        private LevelFlowContent.LevelLand m_Map;
        private int m_MapID;

        public LevelFlowContent.LevelLand Map
        {
            get { return m_Map; }
        }

        /// <summary>
        /// Effect instances created for factions, held weakly so that collected or destroyed ones
        /// are skipped when toggling.
        /// </summary>
        protected List<System.WeakReference> m_EffectList = new List<System.WeakReference>();

        public override void InitPageContent(System.Collections.ArrayList pageContent)
        {
            base.InitPageContent(pageContent);
            SetOuterButtons();

            LevelFlowContent levelFlowContent = ContentManager.Instance.GetLevelFlowContent();
            if (levelFlowContent != null)
            {
                // lands is indexed by m_MapID, and the same id prefixes the chapter page id in
                // OnClick.
                m_Map = levelFlowContent.lands[m_MapID];
                LevelSystem.Instance.Land = m_Map;
            }

            SetupMap();

            // News is queued at priority 100 and the reward at 50. The news task pushes NewsPage,
            // which sets HasNewsShowed so later map inits skip it.
            if (!GameRecoveryManager.Instance.ShouldRelogin
                && !ContentPageSystem.HasNewsShowed)
            {
                UIPopUpPageTask.AddTask(
                    new UIPopUpPageTask("NewsPage", 
                                        "NewsPage", 
                                        PageSystem,
                                        100,
                                        false, 
                                        (task) => 
                                        {
                                            PageSystem.EnableQueuedTask = true;
                                            PageSystem.PushPage(task.PageName, task.PageID, true);
                                            PageSystem.EnableQueuedTask = false;
                                        }
                    )
                );
            }

            // pop reward if any
            if (PlayerSystem.Instance.RewardGold > 0)
            {
                UIPopUpPageTask.AddTask(
                    new UIPopUpPageTask("Reward",
                                        "Reward",
                                        PageSystem,
                                        50,
                                        false,
                                        (task) =>
                                        {
                                            PlayerSystem.Instance.ShowRewards();
                                        }
                    )
                );
            }

            // Replays the click of the default highlight button, if there is one.
            if (null != ButtonHighlighter.DefaultHighlightButton)
            {
                // show the highlight
                ButtonHighlighter.DefaultHighlightButton.OnClick();
            }
        }

        public override void PageEnd()
        {
            base.PageEnd();

            SetFactionEffectActive(false);
        }

        /// <summary>
        /// Returns the first faction with a matching id, or null when none matches or the map or
        /// its faction list is missing.
        /// </summary>
        public LevelFlowContent.LevelFaction GetLevelFaction(Int32 id)
        {
            if (m_Map != null && m_Map.factions != null)
                return m_Map.factions.Find((faction) => { return id == faction.id; });
            return null;
        }

        /// <summary>
        /// Rebuilds every faction icon from the current progress. Any existing icon with the
        /// composed name is destroyed, and a new one is created only for factions that are
        /// alwaysOpen or that LevelSystem allows to be shown.
        /// </summary>
        public void UpdateFactionsWithProgress()
        {
            if (m_Map != null)
            {
                Int32 num = m_Map.factions.Count;
                for (Int32 i = 0; i < num; i++)
                {
                    LevelFlowContent.LevelFaction faction = m_Map.factions[i];
                    if (null != faction)
                    {
                        Transform trans = transform.FindChild(ComposeFactionName(faction));
                        if (faction.alwaysOpen || LevelSystem.Instance.CanShowTheFaction(faction.id))
                        {
                            if (null != trans)
                            {
                                // Destruction is deferred to the end of the frame, so the old icon
                                // and the new one exist together under the same name until then.
                                DestroyObject(trans.gameObject);
                            }

                            SetupFation(faction);
                        }
                        else
                        {
                            if (null != trans)
                            {
                                DestroyObject(trans.gameObject);
                            }
                        }
                    }   
                }
            }
        }

        /// <summary>
        /// Child name for a faction icon: id 3 with name Forest gives 3-Forest, and a null faction
        /// gives unknown.
        /// </summary>
        private string ComposeFactionName(LevelFlowContent.LevelFaction faction)
        {
            if (faction != null)
            {
                return string.Format("{0}-{1}", faction.id, faction.name);
            }

            return "unknown";
        }

        /// <summary>
        /// Runs only with a map and an icon template. The background takes its native size in the
        /// load callback, while the faction icons are built right away.
        /// </summary>
        private void SetupMap()
        {
            if (m_Map != null && null != FactionIconTemplate)
            {
                // load and setup texture
                string textureResName = ContentManager.Instance.GetImageName(m_Map.linkImageID);
                ContentResLoadManager.Instance.LoadImage(
                    textureResName,
                    BackgroundImage,
                    (image) => {
                        // update image size
                        BackgroundImage.SetNativeSize();
                    }
                );

                UpdateFactionsWithProgress();
            }
        }

        /// <summary>
        /// Creates one faction icon from the template and parents it under the page at the
        /// faction's x and y with unit scale.
        /// </summary>
        private void SetupFation(LevelFlowContent.LevelFaction faction)
        {
            if (faction != null)
            {
                GameObject go = (GameObject)Instantiate(FactionIconTemplate);
                if (null != go)
                {
                    go.name = ComposeFactionName(faction);

                    // The effect prefab is loaded from Resources under Prefabs/Effects by the
                    // faction's effect name and placed at the EffectNode's origin. A missing node
                    // or prefab skips the effect.
                    if (!string.IsNullOrEmpty(faction.effect))
                    {
                        Transform t = go.transform.FindChild("EffectNode");
                        if (null != t)
                        {
                            GameObject res = Resources.Load("Prefabs/Effects/" + faction.effect) as GameObject;

                            if (null != res)
                            {
                                GameObject loadedItem = (GameObject)Instantiate(res);
                                loadedItem.transform.SetParent(t);
                                loadedItem.transform.localPosition = Vector3.zero;
                                loadedItem.transform.localScale = Vector3.one;

                                m_EffectList.Add(new System.WeakReference(loadedItem));
                            }
                        }
                    }

                    if (null != MapArrowTemplate)
                    {
                        // Only the faction at the current progress gets the arrow, placed at the
                        // icon's origin.
                        if (LevelSystem.Instance.IsCurrentProgressFaction(faction.id))
                        {
                            GameObject arrow = (GameObject)Instantiate(MapArrowTemplate);
                            arrow.transform.SetParent(go.transform);
                            arrow.transform.localPosition = Vector3.zero;
                            arrow.transform.localScale = Vector3.one;
                        }
                    }

                    Image[] imgComps = go.GetComponentsInChildren<Image>();
                    if (imgComps != null && imgComps.Length > 0)
                    {
                        for (Int32 index = 0; index < imgComps.Length; index++)
                        {
                            Image imgComp = imgComps[index];
                            // Only the first Image named Icon is used. It loads the faction image
                            // at native size and, if it has a Button, opens that faction's chapter
                            // on click; the loop stops there.
                            if (imgComp.name == "Icon")
                            {
                                string resName = ContentManager.Instance.GetImageName(faction.linkImageID);

                                ContentResLoadManager.Instance.LoadImage(
                                    resName,
                                    imgComp,
                                    (srcImage) =>
                                    {
                                        srcImage.SetNativeSize();
                                    }
                                );

                                Button btnComp = imgComp.gameObject.GetComponent<Button>();
                                if (null != btnComp)
                                {
                                    btnComp.onClick.AddListener
                                    (
                                        () => 
                                        {
                                            // The lambda captures this call's faction parameter,
                                            // so each icon opens its own chapter.
                                            OnClick(faction); 
                                        }
                                    );
                                }
                                break;
                            }
                        }
                    }

                    go.transform.SetParent(transform);
                    // The position comes straight from the faction's x and y in the parent's local
                    // space, with z at 0.
                    go.transform.localPosition = new Vector3(faction.x, faction.y);
                    go.transform.localScale = Vector3.one;
                }
            }
        }

        public override void ReActivePage()
        {
            base.ReActivePage();

            SetOuterButtons();

            SetFactionEffectActive(true);
        }

        private void OnClick(LevelFlowContent.LevelFaction faction)
        {
            // The chapter page id is mapID-factionID; map 0 and faction 5 give 0-5.
            PageSystem.PushPage("NormalChapter", string.Format("{0}-{1}", m_MapID, faction.id.ToString()), false);

            AudioManager audio = AudioManager.Instance;
            audio.PlaySound(AudioManager.EventType.ClickMap, 1.0f, true, false);
        }

        private void SetOuterButtons()
        {
            ContentPageSystem contentPageSystem = PageSystem as ContentPageSystem;
            if (contentPageSystem != null)
            {
                contentPageSystem.ResetMainMenuButtons();
                contentPageSystem.SetTitleLocalizationID("id_title_mappage");
            }
        }

        /// <summary>
        /// Toggles the tracked effects: PageEnd passes false and ReActivePage passes true. Targets
        /// that were collected or destroyed are skipped, since Unity's null check treats destroyed
        /// objects as null.
        /// </summary>
        private void SetFactionEffectActive(bool active)
        {
            if (m_EffectList != null)
            {
                for (Int32 i = 0; i < m_EffectList.Count; i++)
                {
                    if (m_EffectList[i].IsAlive)
                    {
                        GameObject go = m_EffectList[i].Target as GameObject;
                        if (go != null)
                        {
                            go.SetActive(active);
                        }
                    }
                }
            }
        }
    }
}
