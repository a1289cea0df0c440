/*
 * Holds the client's mailbox as MailInfo objects keyed by mail index, filled from server reply
 * packets. On first access the singleton creates its own GameObject, parents it under ManagerList,
 * keeps it across scene loads and registers it for packet processing. A mail with attachments is
 * added only after content for its attached items has loaded. A per-batch counter tracks pending
 * loads, and its callback adds the whole batch. Mails without attachments are added at once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	public class MailSystem : MonoBehaviour, IPacketProcessable
	{
		public MailSystem()
		{}

		static MailSystem m_Instance = null;
		public static MailSystem Instance
		{
			get 
			{
				if (null == m_Instance)
				{
					GameObject dummyGameObject = new GameObject("MailSystem");
					m_Instance = dummyGameObject.AddComponent<MailSystem>();
					ManagerList.Instance.AddInToList(dummyGameObject);
					DontDestroyOnLoad(dummyGameObject);

					PacketActionManager.Instance.Register(m_Instance);
				}
				return m_Instance;
			}
		}

		/// <summary>
		/// Keyed by MailInfo.Index; AddToMailContainer keeps at most one entry per index.
		/// </summary>
		public Dictionary<uint, MailInfo> m_ContainMails = new Dictionary<uint, MailInfo>();
		
		public Dictionary<uint, MailInfo>.ValueCollection ContainMails
		{
			get
			{
				return m_ContainMails.Values;
			}
		}

		/// <summary>
		/// Pending content loads per batch type: slot 0 counts the full mail list and slot 1 counts
		/// newly added mails.
		/// </summary>
		private int[] m_LoadingCount = new int[2];

		/// <summary>
		/// Content of the most recent full mail list.
		/// </summary>
		private List<MailContentSchema> m_LatestMailList = null;

		public bool IsReady
		{
			get { return m_LoadingCount[0] == 0 && m_LoadingCount[1] == 0; }
		}

		public bool Initialize()
		{
			return true;
		}

		public int Priority
		{
			get { return PacketActionManager.Process_Priority_DEFAULT; }
		}

		public void Process(ServerRepliedPacketGroup group)
		{
			if (null != group)
			{
				if (group.Contains<ReplyMailListPacket>())
				{
					// A full list replaces the mailbox, so mails absent from it are dropped here.
					m_ContainMails.Clear();
					List<MailContentSchema> content_list = group.ReplyPacket<ReplyMailListPacket>().Data.Content;
					m_LatestMailList = content_list;

					foreach (var c in content_list)
					{
						// The callback fires when the batch counter returns to zero and then adds
						// the latest whole list. Repeated adds are skipped because AddToMailContainer
						// ignores indexes it already holds.
						LoadMail(c, 0, () => 
						           {
							foreach (var mail in m_LatestMailList)
							{
								AddToMailContainer(mail);
							}
						});
					}
				}

				if (null != group.ReplyMailAddPackets)
				{
					foreach (var e in group.ReplyMailAddPackets)
					{
						// The callback reads group.ReplyMailAddPackets when it fires, so it adds
						// every mail from this group, not just e.Data.
						LoadMail(e.Data, 1, () => 
						           {
							foreach (var mail in group.ReplyMailAddPackets)
							{
								AddToMailContainer(mail.Data);
							}
						});
					}
				}
			}
		}

		void LoadMail(MailContentSchema mail, int loadingType, System.Action callback)
		{
			// Example: a mail with three items raises the counter by three. The callback runs only
			// after the counter, which all mails of the same type share, is back at zero.
			if (mail.ItemList.Count > 0)
			{
				for (int i = 0; i < mail.ItemList.Count; i++)
				{
					++m_LoadingCount[loadingType];

					UnitContentLoader.CreateLoader(
						(int)mail.ItemList[i].ItemID, 
						content => 
						{
							--m_LoadingCount[loadingType];

							if(0 == m_LoadingCount[loadingType])
							{
								if (null != callback)
								{
									callback();
								}
							}
						});
				}
			}
			else
			{
				AddToMailContainer(mail);
			}
		}

		void AddToMailContainer(MailContentSchema mail)
		{
			if (null != mail && !m_ContainMails.ContainsKey(mail.Index))
			{
				MailInfo info = new MailInfo(mail);
				if (null != info)
				{
					m_ContainMails.Add(info.Index, info);
				}
			}
		}
		
		public void DeleteMail(MailInfo mail)
		{
			// An index not in the mailbox is ignored.
			if (m_ContainMails.ContainsKey(mail.Index))
			{
				m_ContainMails.Remove(mail.Index);
			}
		}
		
		/// <summary>
		/// True when at least one stored mail is unread; an empty mailbox gives false.
		/// </summary>
		public bool IsNewMailExisted()
		{
			bool result = false;
			
			foreach (MailInfo mail in m_ContainMails.Values)
			{
				if (!mail.IsRead)
				{
					result = true;
				}
			}
			return result;
		}
	}
}
