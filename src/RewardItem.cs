/*
 * Fills one reward row of a scroll list for three kinds of challenge entry: a rank bracket, a
 * world value, or a personal value that can also show a zone image. Each UpdateUI overload
 * switches between the point and rank detail panels and passes the entry's reward to SetRewards.
 * SetRewards flattens the reward into a list of card items and hands it to an infinite scroll
 * window. The window then calls OnItemUpdate to bind each cell back to that list by index, while
 * SetClear toggles the clear and check marks on their own.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GalriVo.Inverse;
using static GalriVo.Inverse.LevelFlowContent.LevelAct;

namespace GalriVo.Inverse
{
	public class RewardItem : MonoBehaviour 
	{
		public Text RewardPoints;
		public Text RankPoints;

		public VerticalInfiniteScrollWindow ScrollWindow;

		public GameObject ClearMark;
		public GameObject Check;
		
		public UnityEngine.UI.Image Zone;
		
		public GameObject PointDetail;
		public GameObject RankDetial;
		
		public DragTranslator DragTranslator;
		
		/// <summary>
		/// Rebuilt on every SetRewards call; the indices passed to OnItemUpdate refer to its
		/// current contents.
		/// </summary>
		private List<UICardItem> m_Items = new List<UICardItem>();
		
		public void UpdateUI(ChallengeData.ChallengeRankItem data, string rankRange)
		{
			if (data != null)
			{
				if (PointDetail != null)
				{
					PointDetail.SetActive(false);
				}
				
				if (RankDetial != null)
				{
					RankDetial.SetActive(true);
				}
				
				if (RankPoints != null)
				{
					RankPoints.text = rankRange;
				}
				
				SetRewards(data.reward);
				
				if (Zone != null)
				{
					Zone.gameObject.SetActive(false);
				}

				// The rank layout hides the check mark's parent rather than the check itself, so a
				// later SetClear(true) activates Check inside a hidden parent.
				if (Check != null && Check.transform.parent != null)
				{
					Check.transform.parent.gameObject.SetActive(false);
				}
			}
		}
		
		public void UpdateUI(ChallengeData.ChallengeWorlditem data)
		{
			if (data != null)
			{
				if (PointDetail != null)
				{
					PointDetail.SetActive(true);
				}
				
				if (RankDetial != null)
				{
					RankDetial.SetActive(false);
				}
				
				if (RewardPoints != null)
				{
					RewardPoints.text = data.value.ToString();
				}
				
				SetRewards(data.reward);
				
				if (Zone != null)
				{
					Zone.gameObject.SetActive(false);
				}
			}
		}
		
		public void UpdateUI(ChallengeData.ChallengePersonalItem data)
		{
			if (data != null)
			{
				if (PointDetail != null)
				{
					PointDetail.SetActive(true);
				}
				
				if (RankDetial != null)
				{
					RankDetial.SetActive(false);
				}
				
				if (RewardPoints != null)
				{
					RewardPoints.text = data.value.ToString();
				}
				
				SetRewards(data.reward);
				
				if (Zone != null)
				{
					// The zone image shows only for a positive image id; the id is mapped to a
					// sprite name and loaded through the resource loader, whose callback resizes
					// the image to the sprite's native size.
					if (data.image > 0)
					{
						Zone.gameObject.SetActive(true);
						
						string name = ContentManager.Instance.GetImageName(data.image);
						
						ContentResLoadManager.Instance.LoadImage(name, Zone, delegate (UnityEngine.UI.Image img) {
							img.SetNativeSize();
						});
					}
					else
					{
						Zone.gameObject.SetActive(false);
					}
				}
			}
		}
		
		public void SetClear(bool clear)
		{
			if (ClearMark != null)
			{
				ClearMark.gameObject.SetActive(clear);
			}
			
			if (Check != null)
			{
				Check.gameObject.SetActive(clear);
			}
		}
		
		private void SetRewards(GiveItem data)
		{
			if (ScrollWindow != null)
			{
				m_Items.Clear();
				
				// Currencies are added first, in the order gold, soul, crystal, and each only when
				// its amount is above zero; a reward of 0 coin and 5 soul gives one Soul card.
				if (data.coin > 0)
				{
					var item = new UICardItem();
					item.Type = UICardItem.CardItemType.Gold;
					item.Amount = data.coin;
					
					m_Items.Add(item);
				}
				
				if (data.soul > 0)
				{
					var item = new UICardItem();
					item.Type = UICardItem.CardItemType.Soul;
					item.Amount = data.soul;
					
					m_Items.Add(item);
				}
				
				if (data.crystal > 0)
				{
					var item = new UICardItem();
					item.Type = UICardItem.CardItemType.Crystal;
					item.Amount = data.crystal;
					
					m_Items.Add(item);
				}
				
				// Each item entry becomes one card per unit of its amount, so id 12 with amount 3
				// gives three identical cards. Unit types matching neither case add nothing.
				foreach (var itemdef in data.itemList)
				{
					var unit = ContentManager.Instance.GetUnitContent(itemdef.id);
					var type = UnitInfo.GetUnitType(unit.unitTypeID);
					
					for (int i = 0; i < itemdef.amount; ++i)
					{
						switch (type)
						{
						case "Hero / Enemy":
							var item1 = new UICardItem();
							item1.HeroInfo = new HeroInfo();
							item1.HeroInfo.ItemID = (uint)itemdef.id;
							item1.Type = UICardItem.CardItemType.Hero;
							
							m_Items.Add(item1);
							break;
						case "Item":
							var item2 = new UICardItem();
							item2.MatInfo = new MaterialInfo();
							item2.MatInfo.ItemID = (uint)itemdef.id;
							item2.Type = UICardItem.CardItemType.Material;
							
							m_Items.Add(item2);
							break;
						}
					}
				}
				
				// Cell size and alignment are set after Init, fixing cells at 94 by 98 anchored
				// top-left.
				ScrollWindow.Init(m_Items, OnItemUpdate);
				
				ScrollWindow.GridLayoutGroup.cellSize = new Vector2(94, 98);
				ScrollWindow.GridLayoutGroup.childAlignment = TextAnchor.UpperLeft;
			}
		}
		
		private void OnItemUpdate(int index, GameObject obj)
		{
			var bitem = obj.GetComponent<BagItem>();
			
			if (bitem != null)
			{
				// Cells are shrunk to 60% and their click and long-press handlers cleared, so the
				// cards only display. Drag input still goes to the DragTranslator's scroll window.
				bitem.transform.localScale = new Vector3(0.6f, 0.6f, 1.0f);
				bitem.Data = m_Items[index];
				bitem.EventHandler.ScrollWindow = DragTranslator.InfiniteScrollWindow;
				bitem.EventHandler.OnSourceClick = null;
				bitem.MaskHandler.ScrollWindow = DragTranslator.InfiniteScrollWindow;
				bitem.EventHandler.OnLongTermPressEnter = null;
				bitem.MaskHandler.OnLongTermPressEnter = null;
			}
		}
	}
}
