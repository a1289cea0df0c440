/*
 * Unit info for item-type units. It adds a class name and class type found through the
 * configuration class list, and it fixes MaxLevel at 1.
 */
using GalriVo.Inverse.Utility;
using UnityEngine;

namespace GalriVo.Inverse
{
	public class MaterialInfo : UnitInfo
	{
		public HeroInfo.ClassType ClassTypeObject = HeroInfo.ClassType.CLASS_TYPE_ITEM;
		public string Class = string.Empty;

		public MaterialInfo()
		{
		}

		public MaterialInfo(BagItemSchema data) : base(data)
		{
		}
		
		public int MaxLevel
		{
			get
			{
				return 1;
			}
		}

		public override void InitItemData(uint ItemID)
		{
			base.InitItemData(ItemID);

			if (this.UnitContent != null)
			{
				// The class-list entry whose id equals the unit's class ID supplies the name, and
				// that same ID is cast to ClassType. With no match, both keep their initial
				// values.
				foreach (ConfigContent.UnitClassProperty it in ContentManager.Instance.ConfigContent.unitClassList)
				{
					if (this.UnitContent.unitClassID == it.id)
					{
						Class = it.name;
						ClassTypeObject = (HeroInfo.ClassType)this.UnitContent.unitClassID;
						break;
					}
				}
			}
			else
			{
				Debug.LogWarning(string.Format("!!!!! Can't find UnitContent item ID: {0}.", ItemID));
			}
		}
	}
}
