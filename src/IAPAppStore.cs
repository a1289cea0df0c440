/*
 * Declares private static in-app purchase entry points, each of which returns a fixed value. Every
 * query returns 0, false or an empty string, and the initialize call does nothing.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
	public class IAPAppStore : MonoBehaviour
	{
		private static int _GetIAPState() {return 0;}
		private static int _GetIAPResult(){return 0;}

		private static bool _ReadyState() {return false;}
		private static void _InitWithProductIdentifiers(string skus) {}
		private static string _RequestIAPItems(string skus) {return string.Empty;}
		private static string _GetIAPItems() {return string.Empty;}
		private static string _GetLastUnverifiedPurchaseData() {return string.Empty;}
		private static bool _BuyProduct(string sku) {return false;}
		private static string _GetUnverifiedPurchaseFilepath() {return string.Empty;}
		/// <summary>
		/// The only query that answers true, for any URL.
		/// </summary>
		private static bool _CanOpenURL(string url) {return true;}

		private static string _GetReceipt() {return string.Empty;}
		private static string _GetOriginReceipt() {return string.Empty;}
		private static bool _RestorePurchases(string skus) {return false;}
		private static string _GetRestoredPurchases() {return string.Empty;}
	}
}
