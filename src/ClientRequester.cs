using System;
using System.Collections.Generic;
using GalriVo.Utility;
using UnityEngine;

namespace GalriVo.Inverse
{
	/// <summary>
	/// One request to the game server and its reply. MakeRequest posts the request data as a form
	/// field named by GetRequestKey() to SERVICE_SERVER_IP; WaitForReply is polled until it leaves
	/// WaitingForReply and raises exactly one of OnSuccess, OnFailure, OnTimeOut or OnMaintenance.
	/// On success every reply packet has been decoded into the group and the registered packet
	/// processors have run before OnSuccess is raised.
	/// </summary>
	public class ClientRequester
	{
		public enum Status
		{
			Idle,
			WaitingForReply,
			Succeeded,
			Failed,
			TimeOut,
			Maintenance,
		}

		public delegate void SuccessHandler(ServerRepliedPacketGroup group);

		public delegate void TimeOutHandler();

		public delegate void FailureHandler(int errorID, string errorMessage);

		public delegate void MaintenanceHandler();

		/// <summary>
		/// Client-side error ids are zero or below, so they never clash with the server's own
		/// error ids, which are positive.
		/// </summary>
		public const int REQUEST_ERROR_ON_CONNECTION = -1;

		public const int REQUEST_ERROR_ON_SERVER_REPLY = -2;

		public const int REQUEST_ERROR_ON_TIMEOUT = -3;

		/// <summary>
		/// Seconds, counted in Time.realtimeSinceStartup, before an unanswered request times out.
		/// </summary>
		private const float REQUEST_TIME_OUT = 30.0f;

		public static string SERVICE_SERVER_NAME { get; set; }

		/// <summary>
		/// Address the requests are posted to, e.g. "http://host:port/". Set from the settings.
		/// </summary>
		public static string SERVICE_SERVER_IP { get; set; }

		public event SuccessHandler OnSuccess;

		public event TimeOutHandler OnTimeOut;

		public event FailureHandler OnFailure;

		public event MaintenanceHandler OnMaintenance;

		private Status m_Status = Status.Idle;

		private WWW m_WWW;

		private float m_RequestTime;

		private int m_PendingErrorID;

		private string m_PendingErrorMessage;

		public ServerRepliedPacketGroup RepliedPacketGroup { get; private set; }

		static ClientRequester()
		{
			SERVICE_SERVER_NAME = string.Empty;
			SERVICE_SERVER_IP = string.Empty;
		}

		/// <summary>
		/// Used by the GM console. A bare host gets "http://" and a trailing "/".
		/// </summary>
		public static void ChangeServerIP(string ip)
		{
			if (string.IsNullOrEmpty(ip))
			{
				return;
			}
			if (ip.IndexOf("://", StringComparison.Ordinal) < 0)
			{
				ip = "http://" + ip;
			}
			if (!ip.EndsWith("/"))
			{
				ip += "/";
			}
			SERVICE_SERVER_IP = ip;
			Debug.Log(string.Format("ClientRequester: server changed to {0}", SERVICE_SERVER_IP));
		}

		/// <summary>
		/// Starts the request. Calling it again (a retry) drops any reply still outstanding and
		/// sends the request anew.
		/// </summary>
		public void MakeRequest()
		{
			RepliedPacketGroup = null;
			m_PendingErrorID = 0;
			m_PendingErrorMessage = string.Empty;
			if (null != m_WWW)
			{
				m_WWW.Dispose();
				m_WWW = null;
			}
			m_RequestTime = Time.realtimeSinceStartup;
			m_Status = Status.WaitingForReply;

			byte[] data = GetRequestData();
			if (null == data)
			{
				// The failure is reported by the next WaitForReply, like any other outcome.
				m_PendingErrorID = REQUEST_ERROR_ON_CONNECTION;
				m_PendingErrorMessage = "No request data";
				return;
			}
			if (string.IsNullOrEmpty(SERVICE_SERVER_IP))
			{
				m_PendingErrorID = REQUEST_ERROR_ON_CONNECTION;
				m_PendingErrorMessage = "No server address";
				return;
			}

			string body = string.Format("{0}={1}", Uri.EscapeDataString(GetRequestKey()), Uri.EscapeDataString(Convert.ToBase64String(data)));
			m_WWW = new WWW(SERVICE_SERVER_IP, System.Text.Encoding.ASCII.GetBytes(body));
		}

		/// <summary>
		/// Polled once a frame. While the reply is outstanding it returns WaitingForReply; the call
		/// that sees the outcome raises its event and returns the final status, which later calls
		/// keep returning.
		/// </summary>
		public Status WaitForReply()
		{
			if (m_Status != Status.WaitingForReply)
			{
				return m_Status;
			}

			if (0 != m_PendingErrorID)
			{
				Fail(m_PendingErrorID, m_PendingErrorMessage);
				return m_Status;
			}

			if (null == m_WWW)
			{
				Fail(REQUEST_ERROR_ON_CONNECTION, "No request in flight");
				return m_Status;
			}

			if (!m_WWW.isDone)
			{
				if (Time.realtimeSinceStartup - m_RequestTime > REQUEST_TIME_OUT)
				{
					m_WWW.Dispose();
					m_WWW = null;
					m_Status = Status.TimeOut;
					Debug.LogWarning(string.Format("{0}: no reply from {1} {2}", GetType().Name, SERVICE_SERVER_NAME, SERVICE_SERVER_IP));
					if (null != OnTimeOut)
					{
						OnTimeOut();
					}
				}
				return m_Status;
			}

			WWW www = m_WWW;
			m_WWW = null;

			if (!string.IsNullOrEmpty(www.error))
			{
				Fail(REQUEST_ERROR_ON_CONNECTION, www.error);
				return m_Status;
			}

			byte[] replyData = www.bytes;
			ReplyPacketSchema replySchema = null;
			if (null != replyData && replyData.Length > 0)
			{
				replySchema = Serializer.Deserialize<ReplyPacketSchema>(replyData);
			}
			if (null == replySchema)
			{
				Fail(REQUEST_ERROR_ON_SERVER_REPLY, "Invalid reply");
				return m_Status;
			}

			ServerTimeSystem.Sync(replySchema.ServerTime);

			if (ContainsMaintenance(replySchema))
			{
				m_Status = Status.Maintenance;
				if (null != OnMaintenance)
				{
					OnMaintenance();
				}
				return m_Status;
			}

			ErrorReturn errorRet;
			if (ContainsError(replySchema, out errorRet))
			{
				Fail(errorRet.ErrorID, errorRet.ErrorMessage);
				return m_Status;
			}

			ServerRepliedPacketGroup group = new ServerRepliedPacketGroup(replySchema);
			foreach (PacketDataSchema packetData in replySchema.ServerPackets)
			{
				IPacketReadable packet = ServerReplyRegistry.CreatePacket(packetData.PacketID);
				if (null == packet)
				{
					continue;
				}
				// An absent payload reads as an empty message, so packets without fields still
				// arrive.
				if (packet.Deserialize(packetData.PacketData ?? new byte[0]))
				{
					packet.Collect(group);
				}
				else
				{
					Debug.LogWarning(string.Format("{0}: packet {1} could not be read", GetType().Name, packetData.PacketID));
				}
			}

			RepliedPacketGroup = group;
			// The systems see the reply first, so the caller's success handler reads their new
			// state.
			PacketActionManager.Instance.Process(group);

			m_Status = Status.Succeeded;
			if (null != OnSuccess)
			{
				OnSuccess(group);
			}
			return m_Status;
		}

		/// <summary>
		/// The request body; null means there is nothing to send and the request fails.
		/// </summary>
		protected virtual byte[] GetRequestData()
		{
			return null;
		}

		protected virtual string GetRequestKey()
		{
			return "Request";
		}

		/// <summary>
		/// An error reply carries a REPLY_ERROR packet with the error id and message.
		/// </summary>
		protected virtual bool ContainsError(ReplyPacketSchema packetSchema, out ErrorReturn errorRet)
		{
			errorRet = null;
			if (null == packetSchema)
			{
				return false;
			}
			foreach (PacketDataSchema packetData in packetSchema.ServerPackets)
			{
				if (packetData.PacketID == (uint)PacketIDType.REPLY_ERROR)
				{
					ReplyErrorSchema error = Serializer.Deserialize<ReplyErrorSchema>(packetData.PacketData ?? new byte[0]);
					errorRet = new ErrorReturn();
					if (null != error)
					{
						errorRet.ErrorID = error.ErrorID;
						errorRet.ErrorMessage = error.Message;
					}
					else
					{
						errorRet.ErrorID = REQUEST_ERROR_ON_SERVER_REPLY;
						errorRet.ErrorMessage = string.Empty;
					}
					return true;
				}
			}
			return false;
		}

		private bool ContainsMaintenance(ReplyPacketSchema packetSchema)
		{
			foreach (PacketDataSchema packetData in packetSchema.ServerPackets)
			{
				if (packetData.PacketID == (uint)PacketIDType.REPLY_MAINTENANCE)
				{
					return true;
				}
			}
			return false;
		}

		private void Fail(int errorID, string errorMessage)
		{
			m_Status = Status.Failed;
			Debug.LogWarning(string.Format("{0}: error {1} {2}", GetType().Name, errorID, errorMessage));
			if (null != OnFailure)
			{
				OnFailure(errorID, errorMessage);
			}
		}
	}
}
