/*
 * Static UI helpers: animator state hashes for the root canvas animator, a cached blank sprite,
 * Resources sprite loading, one-shot pooled effects, and shortcuts that queue message box pages on
 * a page system named MessageBox. Also included are a top-most loading overlay, comma-joined
 * string lists in PlayerPrefs, elapsed-time text, and a date window check for store triggers. The
 * message box helpers pack their arguments into an ArrayList whose item positions are read by the
 * receiving page, and use the header as the page ID.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class UIUtility
    {
        #region Hash ID of ani parameter and state name/--------------------------

        /// <summary>
        /// Each getter recomputes the hash on every access; a Base Layer full path hashes to the
        /// same value as AnimatorStateInfo.fullPathHash for that state. PAGE_FADE_IN and
        /// PAGE_FADE_OUT are the default hashes of UIPageSystem requests and UIPageTask.
        /// </summary>
        public static int UI_ROOT_ANIMATOR_STATE_SCENE_FADE_IN
        {
            get
            {
                return Animator.StringToHash("Base Layer.SceneFadeIn");
            }
        }

        public static int UI_ROOT_ANIMATOR_STATE_SCENE_FADE_OUT
        {
            get
            {
                return Animator.StringToHash("Base Layer.SceneFadeOut");
            }
        }

        public static int UI_ROOT_ANIMATOR_STATE_HIDE_MENU_SCENE_FADE_IN
        {
            get
            {
                return Animator.StringToHash("Base Layer.HideMenuSceneFadeIn");
            }
        }

        public static int UI_ROOT_ANIMATOR_STATE_HIDE_MENU_SCENE_FADE_OUT
        {
            get
            {
                return Animator.StringToHash("Base Layer.HideMenuSceneFadeOut");
            }
        }

        public static int UI_ROOT_ANIMATOR_STATE_PAGE_FADE_IN
        {
            get
            {
                return Animator.StringToHash("Base Layer.PageFadeIn");
            }
        }

        public static int UI_ROOT_ANIMATOR_STATE_PAGE_FADE_OUT
        {
            get
            {
                return Animator.StringToHash("Base Layer.PageFadeOut");
            }
        }

        public static int UI_ROOT_ANIMATOR_STATE_HIDEMENU
        {
            get
            {
                return Animator.StringToHash("Base Layer.HideMenu");
            }
        }

        public static int UI_ROOT_ANIMATOR_STATE_SHOWMENU
        {
            get
            {
                return Animator.StringToHash("Base Layer.ShowMenu");
            }
        }

        public static int UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_OUT
        {
            get
            {
                return Animator.StringToHash("Base Layer.HideMenuFadeOut");
            }
        }

        public static int UI_ROOT_ANIMATOR_STATE_HIDEMENU_FADE_IN
        {
            get
            {
                return Animator.StringToHash("Base Layer.HideMenuFadeIn");
            }
        }

        public static int UI_ROOT_ANIMATOR_STATE_HIDEMENU_WITHOUT_FADE
        {
            get
            {
                return Animator.StringToHash("Base Layer.HideMenuWithoutFade");
            }
        }

        public static int UI_ROOT_ANIMATOR_STATE_SHOWMENU_WITHOUT_FADE
        {
            get
            {
                return Animator.StringToHash("Base Layer.ShowMenuWithoutFade");
            }
        }

        #endregion /-------------------------------------------------------------


        private static Sprite m_EmptySprite = null;

        public static Sprite EmptySprite
        {
            get
            {
                if (m_EmptySprite == null)
                {
                    // Built once from the white texture, with a zero-size rect and pivot at zero;
                    // Unity's null check recreates it if the sprite has been destroyed.
                    m_EmptySprite = Sprite.Create(Texture2D.whiteTexture, new Rect(), Vector2.zero);
                }

                return m_EmptySprite;
            }
        }

        public static IEnumerator LoadSprite(Image img, string spriteName)
        {
            // A null or empty name leaves img.sprite unchanged.
            if (!String.IsNullOrEmpty(spriteName))
            {
                // The format adds an empty prefix, so spriteName is used unchanged as the
                // Resources path.
                string spritePath = string.Format("{0}{1}", string.Empty, spriteName);
                // With a Pro license the load is asynchronous, and this coroutine yields one frame
                // at a time until it completes; otherwise it loads synchronously.
                if (Application.HasProLicense())
                {
                    ResourceRequest loader = Resources.LoadAsync<Sprite>(spritePath);
                    while (loader != null && !loader.isDone)
                    {
                        yield return null;
                    }
                    img.sprite = loader.asset as Sprite;
                }
                else 
                {
                    img.sprite = Resources.Load<Sprite>(spritePath);
                }
            }
        }

        #region UIPage Util

        // 播放一次effect並刪除
        public static IEnumerator PlayEffect(string path, Transform parent)
        {
            GameObject effect = ObjectSpawnPoolManager.Instance.SpawnObject(path, true);

            if (effect != null)
            {
                // Parented without keeping its world position, then given unit scale.
                effect.transform.SetParent(parent, false);
                effect.transform.localScale = Vector3.one;
                Animator animator = effect.GetComponent<Animator>();
                if (animator != null)
                {
                    // Waits until layer 0's current state reaches normalizedTime 1, the end of its
                    // first play; an effect without an Animator is destroyed in the same frame.
                    AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0); //Only 1 layer
                    while (state.normalizedTime < 1)
                    {
                        yield return null;
                        state = animator.GetCurrentAnimatorStateInfo(0);
                    }
                }
                GameObject.Destroy(effect);
            }
        }
        public static bool ShowOKPage(string header, string content, string contentPrefabName, MessageBoxComponent.HandleOKEvent FnOK, MessageBoxComponent.MessageAlertType alertType, Action<MessageBoxComponent> FnMessageBoxCreatedCallback, params string[] strings)
        {
            // The MessageBox page system is created on demand through UIPageManager if none is
            // registered.
            UIPageSystem pageSystem = UIPageManager.Instance.GetPageSystem("MessageBox");
            if (pageSystem == null)
            {
                pageSystem = UIPageManager.Instance.RegisterPageSystem("MessageBox");
            }
            if (pageSystem != null)
            {
                // Item positions matter to the page that reads them and differ from
                // ShowYesNoPage's order, so reordering these Add calls changes what the page reads
                // at each index.
                ArrayList pageContent = new ArrayList();
                pageContent.Add(FnMessageBoxCreatedCallback);
                pageContent.Add(header);
                pageContent.Add(content);
                pageContent.Add(FnOK);
                pageContent.Add(strings);
                pageContent.Add(alertType);
                pageContent.Add(contentPrefabName);

                // The header is the page ID, so a second box with the same header while the first
                // is current is refused; any request while the MessageBox queue is busy also
                // returns false.
                return pageSystem.SwitchPage("OKPage", header, pageContent);
            }
            return false;
        }

        public static bool ShowOKPage(string header, string content, MessageBoxComponent.HandleOKEvent FnOK = null, MessageBoxComponent.MessageAlertType alertType = MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_GENERAL, params string[] strings)
        {
            // Passes an empty prefab name and no created callback.
            return ShowOKPage(header, content, string.Empty, FnOK, alertType, null, strings);
        }

        public static bool ShowMessagePage(string header, string content)
        {
            UIPageSystem pageSystem = UIPageManager.Instance.GetPageSystem("MessageBox");
            if (pageSystem == null)
            {
                pageSystem = UIPageManager.Instance.RegisterPageSystem("MessageBox");
            }
            if (pageSystem != null)
            {
                // This flag stays false on the shared MessageBox system for every later page shown
                // there.
                pageSystem.PlayPageAnimation = false;

                ArrayList pageContent = new ArrayList();
                pageContent.Add(header);
                pageContent.Add(content);

                return pageSystem.SwitchPage("MessagePage", header, pageContent);
            }
            return false;
        }

        public static bool ShowYesNoPage(string header, string content, string contentPrefabName, MessageBoxComponent.MessageAlertType alertType, MessageBoxComponent.HandleYesEvent FnYes, MessageBoxComponent.HandleNoEvent FnNo = null, Action<MessageBoxComponent> FnMessageBoxCreatedCallback = null)
        {
            UIPageSystem pageSystem = UIPageManager.Instance.GetPageSystem("MessageBox");
            if (pageSystem == null)
            {
                pageSystem = UIPageManager.Instance.RegisterPageSystem("MessageBox");
            }
            if (pageSystem != null)
            {
                pageSystem.PlayPageAnimation = false;
                ArrayList pageContent = new ArrayList();
                // Here the callbacks come first, before header and content.
                pageContent.Add(FnMessageBoxCreatedCallback);
                pageContent.Add(FnYes);
                pageContent.Add(FnNo);
                pageContent.Add(header);
                pageContent.Add(content);
                pageContent.Add(contentPrefabName);
                pageContent.Add(alertType);

                return pageSystem.SwitchPage("YesNoPage", header, pageContent);
            }
            return false;
        }

        public static bool ShowTutorialOKPage(string header, string content, MessageBoxComponent.HandleOKEvent FnOK, float YOffset, params string[] strings)
        {
            UIPageSystem pageSystem = UIPageManager.Instance.GetPageSystem("MessageBox");
            if (pageSystem == null)
            {
                pageSystem = UIPageManager.Instance.RegisterPageSystem("MessageBox");
            }
            if (pageSystem != null)
            {
                ArrayList pageContent = new ArrayList();
                pageContent.Add(header);
                pageContent.Add(content);
                pageContent.Add(FnOK);
                pageContent.Add(YOffset);
                pageContent.Add(strings);

                // Unlike the other message helpers this uses PushPage with dontHideLastPage false,
                // so the page shown before is deactivated rather than switched away.
                return pageSystem.PushPage("TutorialOKPage", header, false, pageContent);
            }
            return false;
        }

        public static bool ShowLoadingPage(bool enable)
        {
            string pageName = "LoadingPage";

            // find the previous loading page
            GameObject t = GameObject.Find("TopMost/" + pageName);
            // GameObject.Find with a path looks for an active LoadingPage child of a root object
            // named TopMost; a new one is instantiated from Resources only if that is missing.
            if (t == null)
            {
                GameObject canvas = GameObject.Find("TopMost");
                // Without a TopMost object nothing is created, and the call has no effect.
                if (canvas != null)
                {
                    t = UnityEngine.Object.Instantiate(Resources.Load(PathConfig.UI_PAGES_PATH + pageName)) as GameObject;
                    if (t != null)
                    {
                        t.name = pageName;
                        t.transform.SetParent(canvas.transform, false);
                        t.transform.localScale = Vector3.one;
                    }
                }
            }
            if (t != null)
            {
                ServerConnectionAnimation cs = t.GetComponent<ServerConnectionAnimation>();
                if (cs != null)
                {
                    cs.Enable(enable);
                }
            }

            // Returns true whether or not a loading page was found or created.
            return true;
        }
        #endregion /-------------------------------------------------------------

        #region System Util

        //Save a list to PlayerPrefs
        public static void SaveListToPlayerPrefs(string key, List<string> list)
        {
            //Convert the list into a long string
            string str = string.Empty;
            // Example: [a, b, c] becomes a,b,c; an item containing a comma comes back as extra
            // items when loaded.
            for (int i = 0; i < list.Count; i++)
            {
                if (i != list.Count - 1)
                {
                    str += list[i] + ",";
                }
                else
                {
                    str += list[i];
                }
            }

            // An empty key, an empty list, or a list whose joined text is empty deletes the key
            // instead of saving.
            if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(str))
            {
                //Save
                PlayerPrefs.SetString(key, str);
                PlayerPrefs.Save();
            }
            else
            {
                PlayerPrefs.DeleteKey(key);
            }
        }

        //Load a list from PlayerPrefs
        public static List<string> LoadListFromPlayerPrefs(string key)
        {
            List<string> list = new List<string>();

            if (PlayerPrefs.HasKey(key))
            {
                //Read long string and convert
                string str = PlayerPrefs.GetString(key, string.Empty);
                // Split returns one entry per comma-separated part, so a stored a,b gives [a, b];
                // a missing key gives an empty list.
                string[] strArray = str.Split(',');
                foreach (string s in strArray)
                {
                    list.Add(s);
                }
            }

            return list;
        }

        public static string GetDeltaTimeStringByNow(string fromUTCTime)
        {
            // calc the last login time
            string LocalizedLastLoginTime = string.Empty;
            DateTime lastLoginTime;
            // TryParse uses the current culture; a parse failure yields a zero span, which formats
            // as 0 under id_minutes.
            if (DateTime.TryParse(fromUTCTime, out lastLoginTime))
            {
                // The elapsed time is the server's current time minus the parsed value.
                LocalizedLastLoginTime = GetLocalizedTimeString(ServerTimeSystem.CurrentServerTime - lastLoginTime);
            }
            else
            {
                LocalizedLastLoginTime = GetLocalizedTimeString(default(TimeSpan));
            }
            return LocalizedLastLoginTime;
        }

        //Get a localized string indicating the time that has passed (days, hours or minutes).
        public static string GetLocalizedTimeString(TimeSpan lastLoginTime)
        {
            string LocalizedLastLoginTime = string.Empty;

            // Days are floored and minutes rounded up: 1.5 days gives 1 under id_days, 90 minutes
            // gives 1 under id_hours, and 30.2 minutes gives 31 under id_minutes. Each localized
            // string is used as a format filled with one argument.
            if (lastLoginTime.TotalDays > 999)
            {
                LocalizedLastLoginTime = SSLocalization.Instance.GetString("id_days");
                LocalizedLastLoginTime = string.Format(LocalizedLastLoginTime, "> 999");
            }
            else if (lastLoginTime.TotalDays >= 1)
            {
                LocalizedLastLoginTime = SSLocalization.Instance.GetString("id_days");
                LocalizedLastLoginTime = string.Format(LocalizedLastLoginTime, Mathf.FloorToInt((float)lastLoginTime.TotalDays));
            }
            else if (lastLoginTime.TotalHours >= 1)
            {
                LocalizedLastLoginTime = SSLocalization.Instance.GetString("id_hours");
                LocalizedLastLoginTime = string.Format(LocalizedLastLoginTime, Mathf.FloorToInt((float)lastLoginTime.TotalHours));
            }
            else
            {
                // A negative span also lands here, and CeilToInt rounds it toward zero.
                LocalizedLastLoginTime = SSLocalization.Instance.GetString("id_minutes");
                LocalizedLastLoginTime = string.Format(LocalizedLastLoginTime, Mathf.CeilToInt((float)lastLoginTime.TotalMinutes));
            }
            return LocalizedLastLoginTime;
        }

        // 檢查Store trigger是否啟用
        public static bool CheckStoreTrigger(StoreTrigger trigger)
        {
            // Inside the date window the result is the opposite of trigger.enabled, e.g. enabled
            // false within the window gives true; outside it, or with dateEnabled false, enabled
            // is returned as is.
            bool enabled = trigger.enabled;

            if (trigger.dateEnabled)
            {
                // Both dates are built with zero seconds and compared against UtcNow, so both ends
                // are read as UTC and both bounds are inclusive; out-of-range fields make the
                // DateTime constructor throw.
                DateTime sDate = new DateTime(trigger.startDate.year, trigger.startDate.month, trigger.startDate.day, trigger.startDate.hours, trigger.startDate.minutes, 0);
                DateTime eDate = new DateTime(trigger.endDate.year, trigger.endDate.month, trigger.endDate.day, trigger.endDate.hours, trigger.endDate.minutes, 0);
                if (DateTime.UtcNow >= sDate && DateTime.UtcNow <= eDate)
                {
                    enabled = !trigger.enabled;
                }
            }

            return enabled;
        }
        #endregion /-------------------------------------------------------------
    }
}
