/*
 * Logs the player in again: opening the page sends a login request, a successful reply returns to
 * the map page and refreshes player info, and a failure or timeout reloads the entry scene.
 */
using UnityEngine;
using System.Collections;

namespace GalriVo.Inverse
{
	public class ReloginPage : UIPage
	{
		public override void InitPageContent(ArrayList pageContent)
		{
			base.InitPageContent(pageContent);
			// The loading page shown here is hidden again at the start of NotifyAsyncLoadComplete,
			// which runs straight after.
			UIUtility.ShowLoadingPage(true);
			NotifyAsyncLoadComplete();
		}
		
		private void FailedOnReLogin()
		{
			Application.LoadLevel("EntryScene");
		}
		
		protected void NotifyAsyncLoadComplete()
		{
			UIUtility.ShowLoadingPage(false);

			var loginConnection				= ServerConnection.CreateServerConnectionUI(new RequestLogin(), null);
			if (null != loginConnection)
			{
				// Both retry checks answer true for every error ID and every timeout.
				loginConnection.CanConnectionFailedRetryHandler = (int errorID) => { return true; };
				loginConnection.CanTimeOutRetryHandler = () => { return true; };
				loginConnection.ConnectionFailedHandler         = (int erroID, string erroMessage) =>
				{
					// In case of re-login exception, go back to login page.
					FailedOnReLogin();
				};
				
				loginConnection.ConnectionSucceededHandler      = (ServerRepliedPacketGroup packetGroup) =>
				{
					// A reply without a LoginPacket is ignored and the page stays open.
					if (packetGroup != null && packetGroup.Contains<LoginPacket>())
					{
						ServerTimeSystem.UpdateReloginTime();
						GameRecoveryManager.Instance.ShouldRelogin	= false;
						// Queued tasks are enabled only around the switch to MapPage and disabled
						// straight after.
						PageSystem.EnableQueuedTask			        = true;
						PageSystem.SwitchPage("MapPage");
						PageSystem.EnableQueuedTask			        = false;

                        PlayerInfoPage page                         = UIPageManager.Instance.GetPage<PlayerInfoPage>();
                        if (page != null)
                        {
                            page.UpdateInfo();
                        }

						AnalyticsManager.SendLoginEvent();
					}
				};
				
				loginConnection.ConnectionTimeOutHandler        = ()=>
				{
					// In case of re-login exception, go back to login page.
					FailedOnReLogin();
				};
			}
			else
			{
				// With no connection object nothing else happens and the page stays open.
				Debug.LogError("RequestLogin error");
			}
		}
	}
}
