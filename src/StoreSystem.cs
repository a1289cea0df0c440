/*
 * Drives in-app purchases through the Google IAB plugin and also checks gacha costs. Creating the
 * singleton subscribes to the IAB events and initializes billing. When billing is supported, the
 * class queries the inventory. Owned purchases from that query, and later new purchases, are
 * queued in m_GooglePlayIABPurchases. Each queued purchase is sent to the server one at a time as
 * a base64 receipt, and every verified or rejected receipt is consumed; a successful consume
 * removes it and moves to the next. IAPState gates the plugin calls so only one request is in
 * flight, m_CurrentVerifingOrderID marks the receipt being verified, and StoryBinderComponent
 * forwards two callbacks to handlers that StorySystem assigns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GalriVo.Inverse;

namespace GalriVo.Inverse
{
	public class StoreSystem : MonoBehaviour, IPacketProcessable
	{
		///IAP状态---只供本类使用
		public enum InAPPPurchaseState
		{
			IDLE,			//空置状态
			INIT_IAP,		//初始化IAP
			REQUEST_PRODUCTS,//请求商品列表
			BUY_PRODUCT,	//购买商品
			VERIFY_PRODUCTS,//验证商品
			CONSUME_PRODUCT,//消费商品

		}

		public enum VerifyGachaExceptionCode
		{
			NONE,
			id_gacha_check_no_crystal,
			id_gacha_check_no_gold,
			id_gacha_check_bag_full,
		}

		/// <summary>
		/// Thrown by CheckGachaValidation; ToString uses the code's enum member name as the
		/// localization key, so renaming a member changes which string is shown.
		/// </summary>
		public class VerifyGachaConditionException : System.Exception
		{
			public VerifyGachaConditionException(VerifyGachaExceptionCode code)
			{
				this.Code = code;
			}
			public VerifyGachaExceptionCode Code { get; private set; }
			/// <summary>
			/// CheckGachaValidation never sets this, so it stays 0 unless a caller assigns it.
			/// </summary>
			public int GachaID { get; set; }

			public override string ToString ()
			{
				return SSLocalization.Instance.GetString(this.Code.ToString());
			}


		}

		/// <summary>
		/// Crystal balance snapshotted when a receipt is sent; the success message shows the
		/// server's new balance minus this, e.g. 100 before and 160 in the reply shows 60.
		/// </summary>
		private int m_CrystalBeforePurchasing;
		/// <summary>
		/// Set only by the two billing support events; RequestIAPItems and ConsumeProduct do
		/// nothing while it is false.
		/// </summary>
		private bool m_IsGooglePlayServiceSupport = false;
		/// <summary>
		/// Counts timeout retries for the current verification and is reset to 0 each time a
		/// receipt is sent.
		/// </summary>
		private int m_RetryCounter;
		/// IAP状态------------------------------------------------------------------------
		#region IAP 状态
		///获取IAP状态
		public InAPPPurchaseState IAPState { get; private set;}

		///所有的IAP商品
		private Dictionary<string,StoreIAPProduct> m_IAPProducts = new Dictionary<string, StoreIAPProduct>();
		public Dictionary<string,StoreIAPProduct>.ValueCollection IAPProducts { get { return m_IAPProducts.Values; } }

		/// <summary>
		/// Position in m_GooglePlayIABPurchases of the next receipt to verify; it advances after
		/// each send and steps back when a consumed purchase is removed, so it keeps pointing at
		/// the same next entry.
		/// </summary>
		private int m_ReceiptIndex;
		#endregion
		//------------------------------------------------------------------------

		#region Google play IAP

		public readonly String GoogleAPIKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		///可购买的商品类型 (ex. sku1, sku2, sku3, sku4, sku5)
		public string Skus { get; private set; }
		///Google Play IAB Purchases
		private List<GooglePurchase> m_GooglePlayIABPurchases = new List<GooglePurchase>();

		//Record Verifying OrderID
		private string m_CurrentVerifingOrderID = String.Empty;
		#endregion 

		#region IPacketProcessable implementation
		public void Initialize()
		{

		}

		public int Priority { get { return PacketActionManager.Process_Priority_DEFAULT; } }

		/// <summary>
		/// Registered with PacketActionManager but reacts to no packets here; verification replies
		/// arrive through the ServerConnection handlers below.
		/// </summary>
		public void Process(ServerRepliedPacketGroup group)
		{
		}

		#endregion

		#region Singleton monoBehaviour initialization
		private static StoreSystem m_Instance = null;
		/// <summary>
		/// First access builds the whole IAP pipeline: the GameObject survives scene loads, the
		/// component is registered for packets, and InitIAP reads the store content and starts
		/// billing, so store content loaded after this first access is not picked up.
		/// </summary>
		public static StoreSystem Instance
		{
			get
			{
				if (m_Instance == null) 
				{
					GameObject singleton = new GameObject ( "StoreSystem" );
					m_Instance = singleton.AddComponent<StoreSystem>();
					ManagerList.Instance.AddInToList(singleton);
					
					PacketActionManager.Instance.Register(m_Instance);
					m_Instance.InitIAP();
					DontDestroyOnLoad(singleton);
				}
				return m_Instance;				
			}
		}

		private void InitIAP()
		{
			//Init IAP State
			IAPState = InAPPPurchaseState.IDLE;

			StoreContent sc = ContentManager.Instance.GetStoreContent();
			///Init IAP List (Construct Skus string)
			if(sc != null)
			{
				// Skus becomes a comma-separated list of the product IDs whose trigger passes;
				// only the list's last entry is written without a comma, and the split in
				// RequestIAPItems drops any empty piece.
				Skus = String.Empty;
				for ( var i = 0; i < sc.iapList.Count; i++)
				{
					StoreIAPData iapData = sc.iapList[i];
					if(UIUtility.CheckStoreTrigger(iapData.trigger))
					{
						//Create store IAP prodcut
						StoreIAPProduct p = new StoreIAPProduct(iapData);
						// Dictionary.Add throws on a repeated key, so each product ID may appear
						// only once among the enabled items.
						m_IAPProducts.Add(p.ProductID,p);

						if(i == (sc.iapList.Count - 1))
						{
							Skus += p.ProductID;
						}else
						{
							Skus  = Skus + p.ProductID + ",";
						}
					}
				}
			}
			Debug.Log( " Skus: " + Skus);

			// Handlers are attached before GoogleIAB.init so they are in place when billing
			// reports whether it is supported.
			if (IAPState == InAPPPurchaseState.IDLE)
			{
				GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
				GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
				GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
				GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
				GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
				GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
				GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
				GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
				GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

				GoogleIAB.init ( GoogleAPIKey );
				// INIT_IAP blocks purchase, query and consume calls until billingSupportedEvent or
				// billingNotSupportedEvent sets the state back to IDLE.
				IAPState = InAPPPurchaseState.INIT_IAP;
			}
		}
		#endregion

		#region OnDestroy
		/// <summary>
		/// Detaches from the static IAB events, whose delegates would otherwise keep referencing
		/// this destroyed component.
		/// </summary>
		void OnDestroy()
		{
			// Remove all event handlers
			GoogleIABManager.billingSupportedEvent					-= billingSupportedEvent;
			GoogleIABManager.billingNotSupportedEvent				-= billingNotSupportedEvent;
			GoogleIABManager.queryInventorySucceededEvent			-= queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent				-= queryInventoryFailedEvent;
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent	-= purchaseCompleteAwaitingVerificationEvent;
			GoogleIABManager.purchaseSucceededEvent					-= purchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent					-= purchaseFailedEvent;
			GoogleIABManager.consumePurchaseSucceededEvent			-= consumePurchaseSucceededEvent;
			GoogleIABManager.consumePurchaseFailedEvent				-= consumePurchaseFailedEvent;
		}
		#endregion

		#region Process APIs

		/// <summary>
		/// Ignored unless IAPState is IDLE, so a call made during init, query, verification or
		/// consumption does nothing; the result arrives through purchaseSucceededEvent or
		/// purchaseFailedEvent.
		/// </summary>
		public void BuyProduct(String sku)
		{
			if(!String.IsNullOrEmpty(sku))
			{
				if( IAPState == InAPPPurchaseState.IDLE)
				{
					GoogleIAB.purchaseProduct(sku);
					IAPState = InAPPPurchaseState.BUY_PRODUCT;
					Debug.Log(string.Format("Buying Product: {0}",sku)); 
				}
			}
		}
		/// <summary>
		/// Logs every time it is read while support is false.
		/// </summary>
		public bool IsGooglePlayServiceSupport
		{
			get 
			{ 
				if(!m_IsGooglePlayServiceSupport)
				{
					Debug.Log("GooglePlayServices does not support"); 
				}
				return m_IsGooglePlayServiceSupport; 
			}
		}

		private void RequestIAPItems(String skus)
		{
			if(!String.IsNullOrEmpty(skus))
			{
				if( IAPState == InAPPPurchaseState.IDLE)
				{
					if(IsGooglePlayServiceSupport)
					{
						// For example "a,b," yields {"a","b"}, because RemoveEmptyEntries drops
						// the empty piece after a trailing comma.
						string[] skusString = skus.Split(new string[] { "," },StringSplitOptions.RemoveEmptyEntries );
						Debug.Log("Request IAP Items: " + skus); 
						GoogleIAB.queryInventory( skusString );
						IAPState = InAPPPurchaseState.REQUEST_PRODUCTS;
					}
				}
			}
		}
		
		/// <summary>
		/// Runs only from IDLE, so callers must set IDLE first; the verification handlers do that
		/// before calling it.
		/// </summary>
		void ConsumeProduct(String sku)
		{
			if(!String.IsNullOrEmpty(sku))
			{
				if( IAPState == InAPPPurchaseState.IDLE)
				{
					if(IsGooglePlayServiceSupport)
					{
						Debug.Log("Consume IAP Items: " + sku); 
						GoogleIAB.consumeProduct(sku);
						IAPState = InAPPPurchaseState.CONSUME_PRODUCT;
					}
				}
			}
		}
		#endregion

		#region GoogePlay IAB Delegates
		void billingSupportedEvent()
		{
			Debug.Log( "GooglePlayService is Support"); 
			IAPState = InAPPPurchaseState.IDLE;
			m_IsGooglePlayServiceSupport = true;
			// Inventory is queried as soon as support is confirmed, and the state was set to IDLE
			// just above so RequestIAPItems is not rejected.
			RequestIAPItems(Skus);
		}
		
		void billingNotSupportedEvent( string error )
		{
			Debug.Log(string.Format("GoogleIAB Error: {0}", error) ); 
			IAPState = InAPPPurchaseState.IDLE;
			m_IsGooglePlayServiceSupport = false;
		}

		/// <summary>
		/// Fills price info for known products and queues every owned purchase for verification.
		/// </summary>
		void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
		{
			IAPState = InAPPPurchaseState.IDLE;
			if(skus != null)
			{
				foreach(var sku in skus)
				{
					Debug.Log( "IAP query result - product: " + sku.productId );

					if(m_IAPProducts.ContainsKey(sku.productId))
					{
						ProductInfo pi = new ProductInfo();
						pi.title = sku.title;
						pi.productIdentifier = sku.productId;
						// Converts micros to currency units, e.g. 990000 becomes 0.99.
						pi.price = sku.priceAmountMicros / 1000000f;
						pi.formattedPrice = sku.price;
						pi.priceLocale = sku.priceCurrencyCode;
						pi.description = sku.description;
						pi.localizedDescription = sku.description;

						StoreIAPProduct p = m_IAPProducts[sku.productId];
						p.IAPProductInfo = pi;
					}else
					{
						Debug.LogWarning(string.Format("Unexpected ProductID: {0}",sku.productId));
					}

				}
			}
			
			if(purchases != null)
			{
				foreach(var purchase in purchases)
				{
					Debug.Log(string.Format("IAP query result - Owned product in GooglePlay: {0}",purchase.productId )); 
					m_GooglePlayIABPurchases.Add(purchase);
				}
				// Starts the verification chain even for an empty list, in which case
				// VerifyGoogleIAPs just re-enables the page buttons.
				VerifyGoogleIAPs();
			}
		}
		
		void queryInventoryFailedEvent( string error )
		{	
			IAPState = InAPPPurchaseState.IDLE;
			Debug.Log( "GoogleIAB::queryInventoryFailedEvent: " + error );
		}
		
		void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
		{
			// Only returns to IDLE and logs; nothing is queued here.
			IAPState = InAPPPurchaseState.IDLE;
			Debug.Log( string.Format("GoogleIAB::purchaseCompleteAwaitingVerificationEvent: purchaseData: {0}, signature: {1}",purchaseData,signature) );
		}
		
		///Purchae Succeeded
		void purchaseSucceededEvent( GooglePurchase purchase )
		{
			IAPState = InAPPPurchaseState.IDLE;
			Debug.Log(string.Format("GoogleIAB::purchaseSucceededEvent: orderID: {0}, productID: {1}",purchase.orderId,purchase.productId));
			if(purchase != null)
			{
				m_GooglePlayIABPurchases.Add(purchase);
			}
			// VerifyGoogleIAPs sends the receipt at m_ReceiptIndex, which is this new purchase
			// only if every earlier entry has already been removed or passed.
			VerifyGoogleIAPs();
		}
		
		///Purchase Fail
		void purchaseFailedEvent( string error, int code )
		{
			IAPState = InAPPPurchaseState.IDLE;
			// Page buttons are turned back on here, since no verification follows a failed
			// purchase.
			UIPageManager.Instance.EnalbePageButtons(true);
			Debug.Log( string.Format( "GoogleIAB::purchaseFailedEvent: error: {0}, code: {1}", error, code.ToString() ) );
		}
		
		///Consume 
		void consumePurchaseSucceededEvent( GooglePurchase purchase )
		{
			IAPState = InAPPPurchaseState.IDLE;
			Debug.Log(string.Format("GoogleIAB::consumePurchaseSucceededEvent: orderID: {0}, productID: {1}",purchase.orderId,purchase.productId));
			for(int i =0; i < m_GooglePlayIABPurchases.Count; i++)
			{
				if(purchase.orderId == m_GooglePlayIABPurchases[i].orderId)
				{
					Debug.Log(string.Format("GoogleIAB::consumePurchaseSucceededEvent: remove temp saved orderID: {0}",purchase.orderId));
					m_GooglePlayIABPurchases.RemoveAt(i);
					// Stepping back keeps the index on the following entry: with [A, B] and index
					// 1 after sending A, removing A leaves [B] and index 0, so B is verified next.
					m_ReceiptIndex--;
					break;
				}
			}
			VerifyGoogleIAPs();
		}
		
		void consumePurchaseFailedEvent( string error )
		{
			IAPState = InAPPPurchaseState.IDLE;
			Debug.Log( string.Format("GoogleIAB::consumePurchaseFailedEvent: error: {0}", error) );
			// The purchase stays in the list and the index is not stepped back, so the chain moves
			// on to the following receipt.
			VerifyGoogleIAPs();
		}
		#endregion

		#region Verify GooglePlay IAPs
		/// <summary>
		/// Sends the receipt at m_ReceiptIndex and advances the index even if
		/// VerifyGoogleIAPReceipt declines because a verification is pending or the state is not
		/// IDLE; once the index is past the end, or the list is empty, it re-enables the page
		/// buttons instead.
		/// </summary>
		void VerifyGoogleIAPs()
		{
			if(m_GooglePlayIABPurchases.Count > 0 && m_ReceiptIndex >= 0 && m_ReceiptIndex < m_GooglePlayIABPurchases.Count)
			{
				VerifyGoogleIAPReceipt(m_GooglePlayIABPurchases[m_ReceiptIndex]);
				m_ReceiptIndex++;
			}
			else
			{
				UIPageManager.Instance.EnalbePageButtons(true);
			}
		}

		void VerifyGoogleIAPReceipt(GooglePurchase purchase)
		{
			if(purchase != null && IAPState == InAPPPurchaseState.IDLE)
			{
				// An empty order ID means no verification is pending; the success and failure
				// handlers clear it again.
				if(String.IsNullOrEmpty(m_CurrentVerifingOrderID))
				{
					Debug.Log(string.Format("Start Veriy product order id: {0}  product id: {1}",purchase.orderId, purchase.productId ));
					// Data Verify 
					m_CurrentVerifingOrderID = purchase.orderId ;
					// 2 android 
					int platform = 2;
					m_CrystalBeforePurchasing = (int)BagSystem.Instance.Crystal;
					#region Send Server Packet
					// The server receives the purchase's original JSON as UTF-8 bytes encoded in
					// base64.
					byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(purchase.originalJson);
					string base64DataString = System.Convert.ToBase64String(byteArray);

					m_RetryCounter = 0;
					ServerConnection conn = ServerConnection.CreateServerConnectionUI(new RequestReceiptVerify(platform,base64DataString),null);
					if(conn != null)
					{
						// Error boxes are suppressed, so the retry and message callbacks below
						// decide what is shown and whether to retry.
						conn.HideErrorMessageBox = true;
						conn.ConnectionSucceededHandler = this.ConnectionSucceededDelegateGooglePlayVerify;
						conn.ConnectionFailedHandler = this.ConnectionFailedDelegateGooglePlayVerify;
						conn.ConnectionTimeOutHandler = this.ConnectionTimeOutDelegateGooglePlayVerify;
						conn.CanConnectionFailedRetryHandler = this.CanConnectionFailedRetryDelegateGooglePlayVerify;
						conn.CanTimeOutRetryHandler = this.CanTimeOutRetryDelegateGooglePlayVerify;
						conn.UpdateRetryConnectionMessageHandler = this.UpdateRetryConnectionMessageDelegateGooglePlayVerify;
						conn.UpdateTimeOutMessageHandler = this.UpdateTimeOutMessageDelegateGooglePlayVerify;
					}
					#endregion
					// Set after the request is built; ConsumeProduct and further sends stay
					// blocked until a connection handler resets IDLE.
					IAPState = InAPPPurchaseState.VERIFY_PRODUCTS;
				}
			}
		}

		void ConnectionSucceededDelegateGooglePlayVerify(ServerRepliedPacketGroup group)
		{
			// IDLE is set first so the ConsumeProduct call below passes its state check.
			IAPState = InAPPPurchaseState.IDLE;
			if(group != null && group.Contains<ReplyReceiptVerify > () && m_GooglePlayIABPurchases.Count > 0)
			{
				foreach(var ppur in m_GooglePlayIABPurchases)
				{
					if(ppur != null)
					{
						if(ppur.orderId == m_CurrentVerifingOrderID)
						{
							ConsumeProduct(ppur.productId);
							ProductInfo info = m_IAPProducts[ppur.productId].IAPProductInfo;
							AnalyticsManager.SendMonetizationEvent(ppur.productId, info.price, info.formattedPrice, info.priceLocale, ppur.orderId);
							if(group.Contains<ReplyBagCrystal>())
							{
								// Shows the crystals gained, computed from the reply's balance
								// minus the snapshot taken before sending.
								ShowPurchaseSucceededMessageBox( (int)group.ReplyPacket<ReplyBagCrystal>().Data.Crystal - m_CrystalBeforePurchasing );
							}
							break;
						}
					}
				}
			}
			// Cleared whether or not a matching purchase was found, so the next receipt can be
			// sent.
			m_CurrentVerifingOrderID = String.Empty;
		}
		
		void ConnectionFailedDelegateGooglePlayVerify(int erroID,string erroMessage)
		{
			IAPState = InAPPPurchaseState.IDLE;
			if(m_GooglePlayIABPurchases.Count > 0 )
			{
				foreach(var ppur in m_GooglePlayIABPurchases)
				{
					if(ppur != null)
					{
						if(ppur.orderId == m_CurrentVerifingOrderID)
						{
							// A rejected verification still consumes the purchase, so it leaves
							// the list through consumePurchaseSucceededEvent like a verified one.
							ConsumeProduct(ppur.productId);
							ShowPurchaseFailedMessageBox();
							break;
						}
					}
				}
			}
			m_CurrentVerifingOrderID = String.Empty;
		}

		void ConnectionTimeOutDelegateGooglePlayVerify()
		{
			IAPState = InAPPPurchaseState.IDLE;
			m_CurrentVerifingOrderID = String.Empty;
			// A timeout skips consumption and moves to the next receipt; the timed-out purchase
			// stays in the list at an index already passed.
			VerifyGoogleIAPs();
		}
		
		bool CanConnectionFailedRetryDelegateGooglePlayVerify(int errorID)
		{
			// Allows a retry only for error IDs of 0 or below.
			return errorID <= 0 ? true : false;
		}
		
		bool CanTimeOutRetryDelegateGooglePlayVerify()
		{
			m_RetryCounter++;
			// Returns true on the first two calls after a send and false from the third, because
			// the counter is reset to 0 when the receipt is sent.
			return (m_RetryCounter < 3);
		}
		
		/// Displays the Time Out Message Box
		void UpdateTimeOutMessageDelegateGooglePlayVerify( ref ServerConnection.MessageBoxOption messageboxOption )
		{
			// Both values are localization keys, not display text.
			messageboxOption.heading = "id_server_connection_default_timeout_title";
			messageboxOption.message = "id_server_connection_default_timeout_message";
			return;
		}
		
		/// Displays the connection Failed Message Box
		void UpdateRetryConnectionMessageDelegateGooglePlayVerify(int errorID, string errorMessage, ref ServerConnection.MessageBoxOption messageboxOption )
		{
			messageboxOption.heading = "id_store_system_retry_connection_title";
			messageboxOption.message = ServerConnection.GetDefaultErrorMessageContent(errorID,errorMessage);
		}
		#endregion

		#region Shared 
		/// <summary>
		/// Reports failure by throwing VerifyGachaConditionException rather than by returning a
		/// value; cost types other than crystal and gold skip the balance check, and a shortage is
		/// reported before a full bag, e.g. cost 50 crystals with 40 owned throws
		/// id_gacha_check_no_crystal even when the bag is also full.
		/// </summary>
		public void CheckGachaValidation(StoreGachaData gacha_data)
		{
			switch((ItemCurrencyType)gacha_data.costType)
			{
			case  ItemCurrencyType.CRYSTAL:
				{
					// An equal balance passes: a cost of 50 with 50 owned is allowed.
					if(gacha_data.costValue > (long)BagSystem.Instance.Crystal)
					{
						throw new VerifyGachaConditionException( VerifyGachaExceptionCode.id_gacha_check_no_crystal);
					}
				}
				break;
			case  ItemCurrencyType.GOLD:
				{
					if(gacha_data.costValue > (long)BagSystem.Instance.Gold)
					{
						throw new VerifyGachaConditionException( VerifyGachaExceptionCode.id_gacha_check_no_gold);
					}
				}
				break;
			}
			
			if(BagSystem.Instance.BagInfoObject.IsFull())
			{
				throw new VerifyGachaConditionException( VerifyGachaExceptionCode.id_gacha_check_bag_full);
			}
		}
		#endregion

		protected void ShowPurchaseSucceededMessageBox(int crystal)
		{
			string content = SSLocalization.Instance.GetString("id_shop_page_iap_purchase_sucesss_content");
			// The localized text needs a {0} placeholder for the crystal count.
			content = string.Format(content,crystal);
			
			UIUtility.ShowOKPage("id_shop_page_iap_purchase_title",
			                     content,
			                     null, 
			                     MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_GENERAL);
		}
		
		protected void ShowPurchaseFailedMessageBox()
		{
			UIUtility.ShowOKPage("id_shop_page_iap_purchase_title",
			                     "id_shop_page_iap_purchase_failed_content",
			                     null,
			                     MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_GENERAL);
		}
	}
	
	/// <summary>
	/// Sits on the story prefab; StorySystem.SetupStoryObject assigns both handlers and reads
	/// SubtitlesAsset, and StorySystem.OnStoryFinished clears the handlers again.
	/// </summary>
	public class StoryBinderComponent : MonoBehaviour 
	{
		[SerializeField]
		public TextAsset SubtitlesAsset;

		public delegate void OnAnimationFinishedDelegate();
		public OnAnimationFinishedDelegate OnAnimationFinishedHandler;
		/// <summary>
		/// Does nothing when no handler is assigned.
		/// </summary>
		public void OnAnimationFinished()
		{
			if(OnAnimationFinishedHandler != null)
			{
				OnAnimationFinishedHandler();
			}
		}
		
		public delegate void OnStoryFinishedDelegate();
		public OnStoryFinishedDelegate OnStoryFinishedHandler;
		public void OnStoryFinished()
		{
			if(OnStoryFinishedHandler != null)
			{
				OnStoryFinishedHandler();
			}
		}
	}
}
