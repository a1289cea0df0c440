/*
 * Request base that treats two content-version errors from the server as non-errors, and can queue
 * a popup that sends the player back to the entry scene.
 */
namespace GalriVo.Inverse
{
	public class RequestPacketIgnorePatchVersion : RequestPacket
	{
		private static UIPopUpPageTask m_Task;
		
		protected bool m_ShouldShowPopupMessageBox;

		protected override bool ContainsError(ReplyPacketSchema packetSchema, out ErrorReturn errorRet)
		{
			if (base.ContainsError(packetSchema, out errorRet))
			{
				// For these two codes the reply is reported as error-free; any other error still
				// returns true.
				if (errorRet.ErrorID == ServerConnection.ERR_CONTENT_VERSION_OLD || errorRet.ErrorID == ServerConnection.ERR_CONTENT_WAIT_SWAP)
				{
					if (this.m_ShouldShowPopupMessageBox)
					{
						// The popup is queued on the Cover page system, and pressing OK loads the
						// EntryScene level.
						UIPopUpPageTask.AddTask(new UIPopUpPageTask("OKPage", "OKPage", UIPageManager.Instance.GetPageSystem("Cover"), 50, true, delegate(UIPageTask task)
						{
							UIUtility.ShowOKPage("id_error", "id_server_error_code_6", delegate
							{
								UnityEngine.Application.LoadLevel("EntryScene");
							}, MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_GENERAL, new string[0]);
						}));
					}
					return false;
				}
				return true;
			}
			return false;
		}
	}
}
