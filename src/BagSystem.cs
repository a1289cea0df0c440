using UnityEngine;
using System;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Lazily created singleton that keeps the player's bag (BagInfo) and currencies up to date
	/// from the server's bag replies, and the collection of unit IDs the player has owned.
	/// </summary>
	public class BagSystem : MonoBehaviour, IPacketProcessable
	{
		/// <summary>
		/// A bag change waiting for the unit contents of its items. Batches are applied in the
		/// order the replies arrived, each one once its loads have finished.
		/// </summary>
		private class PendingBatch
		{
			public int LoadingCount;
			public Action Apply;
		}

		private BagSystem() {}

		private static BagSystem m_Instance = null;
		public static BagSystem Instance
		{
			get
			{
				if (null == m_Instance)
				{
					GameObject gameObject = new GameObject("BagSystem");
					m_Instance = gameObject.AddComponent<BagSystem>();
					ManagerList.Instance.AddInToList(gameObject);
					DontDestroyOnLoad(gameObject);
					PacketActionManager.Instance.Register(m_Instance);
				}
				return m_Instance;
			}
		}

		private BagInfo m_BagInfo = new BagInfo();
		private List<PendingBatch> m_PendingBatches = new List<PendingBatch>();
		/// <summary>
		/// Set once a full bag from the server has been applied; until then the bag is not ready.
		/// </summary>
		private bool m_HasReceivedBag = false;
		private List<int> m_UnitIDCollection = new List<int>();

		public BagInfo BagInfoObject
		{
			get { return m_BagInfo; }
		}

		public uint Gold
		{
			get { return m_BagInfo != null ? m_BagInfo.Gold : 0; }
		}

		public uint Soul
		{
			get { return m_BagInfo != null ? m_BagInfo.Soul : 0; }
		}

		public uint Crystal
		{
			get { return m_BagInfo != null ? m_BagInfo.Crystal : 0; }
		}

		/// <summary>
		/// False until the first full bag has arrived, and while added items still wait for their
		/// unit contents.
		/// </summary>
		public bool IsReady
		{
			get { return m_HasReceivedBag && m_PendingBatches.Count == 0; }
		}

		/// <summary>
		/// IDs of the units the player has owned: the ones in every full bag received, plus the
		/// ones added with AddIntoCollection. Game recovery saves and restores this list.
		/// </summary>
		public List<int> UnitIDCollection
		{
			get { return m_UnitIDCollection; }
			set { m_UnitIDCollection = (value != null) ? value : new List<int>(); }
		}

		public int Priority
		{
			get { return PacketActionManager.Process_Priority_DEFAULT; }
		}

		/// <summary>
		/// Called once at start, before the login: the bag starts empty and stays not ready until
		/// the server sends the full bag. A bag already received or on its way is kept.
		/// </summary>
		public bool Initialize()
		{
			if (!m_HasReceivedBag && m_PendingBatches.Count == 0)
			{
				m_BagInfo = new BagInfo();
			}
			return true;
		}

		public bool IsBagFull()
		{
			return m_BagInfo.IsFull();
		}

		/// <summary>
		/// Clears the NEW mark of the unit with this GUID; an unknown GUID changes nothing.
		/// </summary>
		public void SetItemIsOld(ulong guid)
		{
			UnitInfo unit = m_BagInfo.GetUnitInfoByGUID(guid);
			if (unit != null)
			{
				unit.SetStatus(UnitInfo.Status.IsNew, false);
			}
		}

		/// <summary>
		/// True when another hero of the same character is already in the bag.
		/// </summary>
		public bool ContainsSameCharacter(HeroInfo hero)
		{
			if (hero != null)
			{
				foreach (HeroInfo owned in m_BagInfo.HeroList)
				{
					if (owned != null && owned.ItemID == hero.ItemID && owned.GUID != hero.GUID)
					{
						return true;
					}
				}
			}
			return false;
		}

		public bool ContainsInCollection(int unitID)
		{
			return m_UnitIDCollection.Contains(unitID);
		}

		public void AddIntoCollection(int unitID)
		{
			if (!m_UnitIDCollection.Contains(unitID))
			{
				m_UnitIDCollection.Add(unitID);
			}
		}

		public void Process(ServerRepliedPacketGroup group)
		{
			if (group == null)
			{
				return;
			}

			if (group.Contains<ReplyBagPacket>())
			{
				ReplyBagSchema data = group.ReplyPacket<ReplyBagPacket>().Data;
				if (data != null)
				{
					// Currencies and size are applied at once; the items replace the bag when
					// their contents are loaded.
					m_BagInfo.Gold = data.Gold;
					m_BagInfo.Soul = data.Soul;
					m_BagInfo.Crystal = data.Crystal;
					m_BagInfo.MaxItemCount = data.Size;
					List<BagItemSchema> items = new List<BagItemSchema>(data.ItemList);
					AddBatch(items, delegate()
					{
						m_BagInfo.ClearBag();
						foreach (BagItemSchema item in items)
						{
							AddUnit(item, false);
							AddIntoCollection((int)item.ItemID);
						}
						m_BagInfo.SetupHeroesEquipment();
						m_HasReceivedBag = true;
					});
				}
			}

			if (group.Contains<ReplyBagCurrencyPacket>())
			{
				ReplyBagCurrencySchema data = group.ReplyPacket<ReplyBagCurrencyPacket>().Data;
				if (data != null)
				{
					m_BagInfo.Gold = data.Gold;
					m_BagInfo.Soul = data.Soul;
				}
			}

			if (group.Contains<ReplyBagCrystal>())
			{
				ReplyBagCrystalSchema data = group.ReplyPacket<ReplyBagCrystal>().Data;
				if (data != null)
				{
					m_BagInfo.Crystal = data.Crystal;
				}
			}

			if (group.Contains<ReplyBagExpend>())
			{
				ReplyBagExpend packet = group.ReplyPacket<ReplyBagExpend>();
				if (packet.Data != null)
				{
					m_BagInfo.MaxItemCount = packet.Data.Size;
				}
			}

			if (group.Contains<ReplyBagRemoveItemsPacket>())
			{
				ReplyBagRemoveItemsSchema data = group.ReplyPacket<ReplyBagRemoveItemsPacket>().Data;
				if (data != null)
				{
					List<ulong> guids = new List<ulong>(data.GUIDList);
					AddBatch(null, delegate()
					{
						foreach (ulong guid in guids)
						{
							RemoveUnit(guid);
						}
					});
				}
			}

			if (group.Contains<ReplyBagAddItemsPacket>())
			{
				ReplyBagAddItemsSchema data = group.ReplyPacket<ReplyBagAddItemsPacket>().Data;
				if (data != null)
				{
					List<BagItemSchema> items = new List<BagItemSchema>(data.ItemList);
					AddBatch(items, delegate()
					{
						foreach (BagItemSchema item in items)
						{
							AddUnit(item, true);
						}
						m_BagInfo.SetupHeroesEquipment();
					});
				}
			}
		}

		/// <summary>
		/// Queues a bag change and starts one unit content load per item. The batch holds one extra count until every load has been started, so a load
		/// that finishes at once cannot apply it early.
		/// </summary>
		private void AddBatch(List<BagItemSchema> items, Action apply)
		{
			PendingBatch batch = new PendingBatch();
			batch.Apply = apply;
			batch.LoadingCount = 1;
			m_PendingBatches.Add(batch);

			if (items != null)
			{
				foreach (BagItemSchema item in items)
				{
					LoadUnitContent(batch, (int)item.ItemID);
				}
			}

			--batch.LoadingCount;
			ApplyLoadedBatches();
		}

		private void LoadUnitContent(PendingBatch batch, int unitID)
		{
			++batch.LoadingCount;
			bool isLoaded = false;
			UnitContentLoader loader = UnitContentLoader.CreateLoader(unitID, delegate(object resource)
			{
				if (!isLoaded)
				{
					isLoaded = true;
					--batch.LoadingCount;
					ApplyLoadedBatches();
				}
			});
			if (loader == null && !isLoaded)
			{
				// No loader could be made (no ManagerList object): there is nothing to wait for.
				isLoaded = true;
				--batch.LoadingCount;
			}
		}

		private void ApplyLoadedBatches()
		{
			while (m_PendingBatches.Count > 0 && m_PendingBatches[0].LoadingCount <= 0)
			{
				PendingBatch batch = m_PendingBatches[0];
				m_PendingBatches.RemoveAt(0);
				if (batch.Apply != null)
				{
					batch.Apply();
				}
			}
		}

		/// <summary>
		/// A unit already in the bag under the same GUID is replaced by the new data. Units added
		/// after the full bag get the NEW mark.
		/// </summary>
		private void AddUnit(BagItemSchema item, bool isNew)
		{
			if (item == null)
			{
				return;
			}
			if (m_BagInfo.IsUnitExisted(item.GUID))
			{
				RemoveUnit(item.GUID);
			}
			m_BagInfo.AddUnit(item);
			if (isNew)
			{
				UnitInfo unit = m_BagInfo.GetUnitInfoByGUID(item.GUID);
				if (unit != null)
				{
					unit.SetStatus(UnitInfo.Status.IsNew, true);
				}
			}
		}

		/// <summary>
		/// Removed equipment is taken off its hero first, so no hero keeps a unit that left the
		/// bag.
		/// </summary>
		private void RemoveUnit(ulong guid)
		{
			EquipmentInfo equipment = m_BagInfo.GetEquipmentByGUID(guid);
			if (equipment != null && equipment.Owner != null)
			{
				equipment.Owner.DoEquip(null);
			}
			m_BagInfo.RemoveItem(guid);
		}
	}
}
