/*
 * Holds a store product's details in public fields and renders them as a single line of text.
 */
namespace GalriVo.Inverse
{
	public class ProductInfo
	{
		public string title;
		public float price;
		public string priceLocale;
		public string formattedPrice;
		public string description;
		public string localizedDescription;
		public string productIdentifier;

		public override string ToString ()
		{
			// The format indices are out of order, so productIdentifier (argument 6) prints first,
			// and any null field prints as empty text.
			return string.Format ("ID: {6}, Title: {0}, Price: {1}, Price Locale: {2}, Formatted Price: {3}, Description: {4}, Localized Description: {5}",
			                      title,
			                      price,
			                      priceLocale,
			                      formattedPrice,
			                      description,
			                      localizedDescription,
			                      productIdentifier);
		}
	}
}
