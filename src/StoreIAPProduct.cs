/*
 * Builds a store entry from StoreIAPData. Once platform product info is assigned to
 * IAPProductInfo, it also exposes the localized price and description.
 */
using GalriVo;
using GalriVo.Inverse;


namespace GalriVo.Inverse
{
	public class StoreIAPProduct
	{
		public ProductInfo IAPProductInfo;
		
		public StoreIAPProduct (StoreIAPData data)
		{
			ProductID = data.productID.ios;
			ProductID = data.productID.google;
			Name = data.name;
			Description = data.desc;
			ImageID = data.image;
			// An onsale value of -1 keeps the regular amount. Any other value, such as 50, becomes
			// Amount instead.
			if(data.onsale==-1)
			{
				Amount = data.amount;
			}
			else
			{
				Amount = data.onsale;
			}
		}

		public string ProductID{ get; private set; }

		public string Name{ get; private set; }

		public string Description{ get; private set; }

		public int Amount{ get; private set; }
		
		public int ImageID{ get;private set; }
		
		/// <summary>
		/// Returns "0" until IAPProductInfo is set.
		/// </summary>
		public string IAPPrice {
			get {
				return IAPProductInfo != null ? IAPProductInfo.formattedPrice : "0";
			}
		}
		
		public string IAPDescription {
			get {
				return IAPProductInfo != null ? IAPProductInfo.localizedDescription : string.Empty;
			}
		}
		
		/// <summary>
		/// True once IAPProductInfo is assigned. The price and description getters rely on the same
		/// null check.
		/// </summary>
		public bool IsValidProduct {
			get {
				return IAPProductInfo != null;
			}
		}
	}
}
