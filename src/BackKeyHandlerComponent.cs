/*
 * Each frame it watches for the Escape key being released and, when IsBackKeyEnable is set and
 * every page system is idle, routes it by scene name. In EntryScene and MainMenu it tries the
 * layers from top to bottom: the message box canvas, the MessageBox page system, the cover page
 * and the content page. It stops at the first layer that handles the key, and if none does it asks
 * whether to quit. In GamePlay it closes message boxes or presses the visible menu button, and in
 * StoryScene it skips the story.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Handle BackKey event.
    /// </summary>
    public class BackKeyHandlerComponent : MonoBehaviour
    {
        /// <summary>
        /// Static and shared by all instances, so any code can switch back-key handling off
        /// everywhere until it is set true again.
        /// </summary>
        public static bool IsBackKeyEnable = true;

        private void Update()
        {
            if (IsBackKeyEnable == true)
            {
                if (Input.GetKeyUp(KeyCode.Escape) == true)
                {
                    // While any page system is busy, the key is dropped, not queued.
                    if (UIPageManager.Instance.IsAllPageSystemIdle() == true)
                    {
                        if (Application.loadedLevelName.Equals("EntryScene") == true || Application.loadedLevelName.Equals("MainMenu") == true)
                        {
                            if (HandleMessageBoxCanvas() == false)
                            {
                                if (HandleMessageBoxLayer() == false)
                                {
                                    if (HandleCoverLayer() == false)
                                    {
                                        if (HandleContentLayer() == false)
                                        {
                                            ShowQuitMessageBox();
                                        }
                                    }
                                }
                            }
                        }
                        else if (Application.loadedLevelName.Equals("GamePlay") == true)
                        {
                            // An open message box comes first; the menu button is pressed only
                            // when the canvas handled nothing.
                            if (HandleMessageBoxCanvas() == false)
                            {
                                GameObject menuButtonGO = GameObject.Find("MenuButton");

                                // The button is found by name and must be active, so while it is
                                // hidden the back key does nothing here.
                                if (menuButtonGO != null && menuButtonGO.activeSelf == true)
                                {
                                    MenuButtonComponent menuButtonComponent = menuButtonGO.GetComponent<MenuButtonComponent>();

                                    if (menuButtonComponent != null)
                                    {
                                        menuButtonComponent.OnMenuButtonClicked();
                                    }
                                }
                            }
                        }
                        else if (Application.loadedLevelName.Equals("StoryScene") == true)
                        {
                            GameObject mainCameraGO = GameObject.Find("Main Camera");

                            if (mainCameraGO != null)
                            {
                                MainStory mainStory = mainCameraGO.GetComponent<MainStory>();

                                if (mainStory != null)
                                {
                                    mainStory.SkipStory();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when a ServerConnection child is present, using up the key without closing
        /// anything. Otherwise it closes every MessageBoxComponent under the canvas, not just the
        /// top one, and returns true only if there was at least one.
        /// </summary>
        protected bool HandleMessageBoxCanvas()
        {
            bool handled = false;

            GameObject messageBoxCanvasGO = GameObject.Find("MessageBoxCanvas");

            if (messageBoxCanvasGO != null)
            {
                ServerConnection serverConnection = messageBoxCanvasGO.GetComponentInChildren<ServerConnection>();

                if (serverConnection != null)
                {
                    return true;
                }

                MessageBoxComponent[] messageBoxComponentItems = messageBoxCanvasGO.GetComponentsInChildren<MessageBoxComponent>();

                for (int i = 0; i < messageBoxComponentItems.Length; ++i)
                {
                    messageBoxComponentItems[i].OnCloseEvent();
                    handled = true;
                }
            }

            return handled;
        }

        /// <summary>
        /// Same as the canvas case but for message boxes inside the MessageBox page system; with
        /// none open it returns false, so the cover layer gets the key next.
        /// </summary>
        protected bool HandleMessageBoxLayer()
        {
            bool handled = false;

            UIPageSystem messageBoxUIPageSystem = UIPageManager.Instance.GetPageSystem("MessageBox");

            if (handled == false && messageBoxUIPageSystem != null)
            {
                MessageBoxComponent[] messageBoxComponentItems = messageBoxUIPageSystem.GetComponentsInChildren<MessageBoxComponent>();

                for (int i = 0; i < messageBoxComponentItems.Length; ++i)
                {
                    messageBoxComponentItems[i].OnCloseEvent();
                    handled = true;
                }
            }
            return handled;
        }

        protected bool HandleCoverLayer()
        {
            UIPageSystem coverUIPageSystem = UIPageManager.Instance.GetPageSystem("Cover");

            // Only the last page of the cover system gets the key; without a UIPage on it the key
            // falls through to the content layer.
            if (coverUIPageSystem != null && coverUIPageSystem.LastPage != null)
            {
                UIPage uiPage = coverUIPageSystem.LastPage.GetComponent<UIPage>();
				
                if (uiPage != null)
                {
                    uiPage.OnBackKeyClicked();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns false only when no page system applies or the map page is on top, which lets
        /// Update show the quit prompt.
        /// </summary>
        protected bool HandleContentLayer()
        {
            UIPageSystem contentUIPageSystem = UIPageManager.Instance.GetPageSystem("Content");

            if (contentUIPageSystem != null)
            {
                if(contentUIPageSystem is ContentPageSystem)
                {
                    ContentPageSystem contentPageSystem = contentUIPageSystem as ContentPageSystem;
                    //check back button
                    if (contentPageSystem.BackButton.activeSelf == true)
                    {
                        contentPageSystem.OnBackButtonClick();
                        return true;
                    }
                    else
                    {
                        if (contentUIPageSystem.LastPage != null)
                        {
                            MapPage _mapPage = contentUIPageSystem.LastPage.GetComponent<MapPage>();

                            if (_mapPage != null)
                            {
                                // With the map page on top the key is left unhandled, so the quit
                                // prompt appears.
                                return false;
                            }

                            BagPage bagPage = contentUIPageSystem.LastPage.GetComponent<BagPage>();

                            // Inside the bag, a visible back-to-bag button moves back within the
                            // bag before leaving it.
                            if (bagPage != null && bagPage.BtnBackToBag != null && bagPage.BtnBackToBag.IsActive() == true)
                            {
                                bagPage.OnBackToBagButtonClick();
                                return true;
                            }

                            // Any other page on top goes back to the map page.
                            contentUIPageSystem.SwitchPage("MapPage");
                            return true;

                        }
                    }

                }
                else if(contentUIPageSystem != null && contentUIPageSystem.LastPage != null)
                {
                    // Other page systems hand the key to their top page's own back-key handler.
                    UIPage uiPage = contentUIPageSystem.LastPage.GetComponent<UIPage>();

                    if (uiPage != null)
                    {
                        uiPage.OnBackKeyClicked();
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Public and static so other code can raise the same prompt. Yes quits the application, No
        /// does nothing more, and the creation callback changes the button labels.
        /// </summary>
        public static void ShowQuitMessageBox()
        {
            UIUtility.ShowYesNoPage("id_game_play_quit_game_title", "id_quit_game_yes_no_content", string.Empty,
                MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_QUESTION, OnQuitGameYesClick, OnQuitGameNoClick, OnMessageBoxCreatedCallback);
        }

        protected static void OnQuitGameYesClick()
        {
            //「退出」を押した
            Application.Quit();
        }

        protected static void OnQuitGameNoClick()
        {
            //「キャンセル」を押した
        }

        /// <summary>
        /// Runs once the box exists and sets the button texts from the id_quit and id_cancel keys
        /// in place of the defaults.
        /// </summary>
        protected static void OnMessageBoxCreatedCallback(MessageBoxComponent messageBoxComponent)
        {
            if (messageBoxComponent != null)
            {
                messageBoxComponent.SetYesButtonText("id_quit");
                messageBoxComponent.SetNoButtonText("id_cancel");
            }
        }
    }
}
