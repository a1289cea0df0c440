/*
 * Full-screen page that runs the content patch and then the content load, showing status text and
 * a progress bar. Run stores an optional callback and pushes the page. Page initialization starts
 * the patch, patch completion queues and starts the load, and load completion pops the page, calls
 * the callback once and sends "Done" to the login flow FSM. Any patch or load error shows an error
 * box whose OK button starts again from the patch step.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
namespace GalriVo.Inverse
{
    public class PatchPage : UIPage
    {
        public LoadingBar LoadingBar;
        public Text ContentText;
        /// <summary>
        /// Static so that Run can set it before the page exists; it is cleared after one call.
        /// </summary>
        protected static Action FinishHandle;
        public bool PatchMode;
        public int PatchTimeoutCount;
        public string OriginMessage;
        public void IncreasePatchTimeoutMessage()
        {
            PatchTimeoutCount++;
        }
        /// <summary>
        /// Appends the timeout count to the saved message: a count of 2 shows "message (2)", and
        /// zero shows the message alone.
        /// </summary>
        public void UpdatePatchTimeoutMessage()
        {
            if (PatchTimeoutCount > 0)
            {
                ContentText.text = string.Format("{0} ({1})",OriginMessage, PatchTimeoutCount);
            }
            else
            {
                ContentText.text = OriginMessage;
            }
        }

        public static void Run(Action finishHandle = null)
        {
            FinishHandle = finishHandle;
            var page_system = UIPageManager.Instance.GetPageSystem("Content");
            if (null != page_system)
            {
                // Queued tasks are enabled only around this single push.
                page_system.EnableQueuedTask = true;
                page_system.PushPage("PatchPage", true);
                page_system.EnableQueuedTask = false;
            }
        }

        public override void InitPageContent(System.Collections.ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            OnPatchGo();
        }

        /// <summary>
        /// This also runs again on every retry from the error box. Each run subscribes the handlers
        /// again; ContentManager drops them after each notice, so one event calls each handler once.
        /// </summary>
        protected void OnPatchGo()
        {
            PatchMode = true;

            if(null != ContentText)
            {
                ContentText.text = SSLocalization.Instance.GetString("id_patchpage_wait");
                // Saved so that UpdatePatchTimeoutMessage can rebuild the text with a count
                // suffix.
                OriginMessage = ContentText.text;
                UpdatePatchTimeoutMessage();
            }

            ContentManager.Instance.notifyPatchComplete += onPatchInfoRequestComplete;
            ContentManager.Instance.notifyPatchError += OnPatchError;
            ContentManager.Instance.PatchGo();
        }

        protected void onPatchInfoRequestComplete()
        {
            OnLoadGo();
        }  
      
        protected void OnLoadGo()
        {
            // The unfinished level's map and team contents are queued ahead of the fixed set only
            // when that level is being recovered in one of these two states.
            if (LoginManager.Instance.UnfinishedLevelState == (int)GameRecoveryManager.RecoverableProgressionState.InitialInvenRead ||
                LoginManager.Instance.UnfinishedLevelState == (int)GameRecoveryManager.RecoverableProgressionState.CombatPlay)
            {
                var game_data = GameRecoveryManager.Instance.GameData;
                if(null != game_data && string.IsNullOrEmpty(game_data.EnterLevelID) == false)
                {
                    int combatMapID = 0;
                    // The map ID is the fourth dash-separated field; for "1-5-6-1" it is 1. Fewer
                    // fields or a non-numeric field leave it at 0, and the map is skipped.
                    string[] arrayLevelIDString = game_data.EnterLevelID.Split('-');
                    if(arrayLevelIDString.Length>=4)
                    {
                        int.TryParse(arrayLevelIDString[3],out combatMapID);
                    }
                    if(combatMapID>0)
                    {
                        ContentManager.Instance.AddLoadContent(combatMapID, 24, true);                    
                    }

                    // Skips empty slots and hero IDs of 0. An equipped item is queued along with
                    // its hero.
                    foreach(RecoverableGameData.MemberInfoSaveData member in game_data.MemberList)
                    {
                        if(null != member && member.HeroID>0)
                        {
                            ContentManager.Instance.AddLoadContent((int)member.HeroID, 21, true);
                            if(null != member.EquipmentInfo)
                                ContentManager.Instance.AddLoadContent((int)member.EquipmentInfo.EquipmentID, 21, true);
                        }
                    }
                }
            }

            // This fixed set is queued on every load, whether or not a level is being recovered.
            ContentManager.Instance.AddLoadContent(1, 1, true);            
            ContentManager.Instance.AddLoadContent(1, 2, true);
            ContentManager.Instance.AddLoadContent(1, 3, true);
            ContentManager.Instance.AddLoadContent(1, 4, true);
            ContentManager.Instance.AddLoadContent(1, 5, true);
            ContentManager.Instance.AddLoadContent(1, 6, true);
            ContentManager.Instance.AddLoadContent(1, 24, true);
            ContentManager.Instance.AddLoadContent(1, 21, true);
            ContentManager.Instance.AddLoadContent(8, 21, true);
            ContentManager.Instance.AddLoadContent(48, 21, true);
            ContentManager.Instance.AddLoadAllHeroAndItemContents(false);        

            // Load errors share the patch error handler, so they also restart from the patch.
            ContentManager.Instance.notifyLoadProgress += OnLoadProgress;
            ContentManager.Instance.notifyLoadComplete += OnLoadComplete;
            ContentManager.Instance.notifyLoadError += OnPatchError;
            ContentManager.Instance.LoadGo(true);            
        }

        protected void OnLoadProgress(int loaded, int total)
        {
            if (null != ContentText)
            {
                // The status switches from the waiting text to the patching text with the first
                // progress report.
                ContentText.text = SSLocalization.Instance.GetString("id_patchpage_patching");
                OriginMessage = ContentText.text;
                UpdatePatchTimeoutMessage();
            }

            if (null != LoadingBar)
            {
                LoadingBar.SetProgress(loaded, total);
            }
        }

        protected void OnLoadComplete()
        {
            // The page is popped before the callback runs.
            PageSystem.PopPage();

            if (null != FinishHandle)
                FinishHandle();
            // Cleared so that a later Run without a callback cannot call the old one.
            FinishHandle = null;
            PatchMode = false;
            // Only in this state is the full hero and item load continued in the background.
            if(LoginManager.Instance.UnfinishedLevelState == (int)GameRecoveryManager.RecoverableProgressionState.Start)
            {
                ContentManager.Instance.AsyncLoadAllHeroAndItemContents();
            }
            NotifyAsyncLoadComplete();
        }

        protected void OnPatchError(int code)
        {
            // Choosing OK calls OnPatchGo again, which repeats the patch and then the load.
            UIUtility.ShowOKPage("id_error", "id_patch_page_patch_fail_content",
             () => OnPatchGo(), MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_ERROR);
        }

        public override void OnBackKeyClicked()
        {
            // no response
        }

        public void NotifyAsyncLoadComplete()
        {
            if (null != LoginManager.Instance.FlowControlFSM)
            {
                LoginManager.Instance.FlowControlFSM.SendEvent("Done");
            }
        }
    } //Class: PatchPage
}//Namespace: GalriVo.Inverse
