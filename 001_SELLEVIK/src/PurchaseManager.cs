using UnityEngine;

public class PurchaseManager : Singleton<PurchaseManager> {

	private enum PLATFORM{
		PLATFORM_ANDROID,		// android
		PLATFORM_AU,			// au
		PLATFORM_IOS,			// iOS
	}

	private const string ERROR_CODE_CANCEL = "101";
	
	private NpPurchaseAuMarket m_purchaseAuMarket;
	private APIAccessCallbackChecker m_callbackChecker;
	
	private string m_productId;
	private Component m_Component;

	private string m_successCall;	// 成功時ファンクション名
	private string m_faildCall;		// 失敗時ファンクション名
	private string m_cancelCall;	// キャンセル時ファンクション名

	private static NpPurchaseParentController.requestCallback m_rqItemListCbMethod;
	private static NpPurchaseParentController.requestErrorCallback m_rqItemListCbErrorMethod;

	private string m_errorCode;		// エラーコード

	private PLATFORM m_platform;		// launched platform
	private static string BUNDLE_ID = "jp.co.sellevik.ElementalStory";

	void Awake()
	{
#if PLATFORM_AU//UNITY_ANDROID
		m_platform = PLATFORM.PLATFORM_AU;
#elif UNITY_IOS
		m_platform = PLATFORM.PLATFORM_IOS;
#else
		m_platform = PLATFORM.PLATFORM_ANDROID;
#endif

		m_callbackChecker = gameObject.GetComponent<APIAccessCallbackChecker>();
		if(m_callbackChecker == null)
		{
			m_callbackChecker = gameObject.AddComponent<APIAccessCallbackChecker>();
		}
		
		// プロダクトの重複防止
		if( this != PurchaseManager.Instance )
		{
			Debug.LogError("PurchaseManager Awake DoubleInstance");
			Destroy( this );
			return;
		}
		DontDestroyOnLoad( gameObject );
	}
	
	private void Clear()
	{
		m_purchaseAuMarket = null;
		
		m_productId = null;
		m_Component = null;
		m_successCall = null;
		m_faildCall = null;
		m_cancelCall = null;

		m_rqItemListCbMethod = null;
		m_rqItemListCbErrorMethod = null;

		m_errorCode = null;
	}

	private void ReSetCallBack()
	{
		m_productId = null;
		m_Component = null;
		m_successCall = null;
		m_faildCall = null;
		m_cancelCall = null;

		m_errorCode = null;
	}
	
	public static bool IsPurchaseBuild
	{
		get { return true; }
	}
	
	public void Init()
	{
		Clear();
		
		if( m_purchaseAuMarket == null )
		{
			m_purchaseAuMarket = new NpPurchaseAuMarket();	// auマーケット初期化
		}
		
		// 課金システムの初期化
		m_purchaseAuMarket.Init(delegate
		                        {
			// 成功
			Debug.Log("#=#=# Init success");
			RetryTransaction();
		});
	}

	//-------------------
	// 未完了Transactionのリトライ
	//-------------------
	public void Init(NpPurchaseParentController.RetryTransactionSuccessCallback successCall, NpPurchaseParentController.RetryTransactionErrorCallback errorCall)
	{
		if ( m_platform == PLATFORM.PLATFORM_AU )
		{
			Debug.LogError("use Init(). Don't call me at au platform!");
		}
		Clear();
		NpPurchaseParentController.SetPurchaseId(GetPurchaseActivityId());
		NpPurchaseController.PurchaseInit(GetPubKeyString(), successCall, errorCall);
	}
	
	//-------------------
	// 購入
	//-------------------
	public void Purchase(string productId, Component client, string strSuccessCB, string strErrorCB, string strCancelCB)
	{
		// au側課金処理定義
		if ( m_platform == PLATFORM.PLATFORM_AU )
		{
			ReSetCallBack();

			m_productId = productId;
			m_Component = client;
			m_successCall = strSuccessCB;
			m_faildCall = strErrorCB;
			m_cancelCall = strCancelCB;

			// 初期化後の購入
			m_purchaseAuMarket.Purchase(productId, 
			                            delegate(NpAuMarketReceiptData receiptData)
			                            {
						// amarketCom側の課金処理完了
						// ゲーム側に返す
						SetPurchaseRequest(receiptData, "EndTransaction", "CbFaildFromGameServer");
						Debug.Log("### request for Gameserver ###");
					}
			                            ,
			                            delegate(string resultCode)
			                            {
						// amarketCom側 課金処理失敗
						if( (resultCode != null) && resultCode.Equals(ERROR_CODE_CANCEL) )
						{
							CbCancell();
						}
						else
						{
							Debug.Log("### au側　課金処理失敗　###");
							// エラー処理
							m_errorCode = resultCode;
							CbFaildFromGameServer();
						}
					}
			                            );
		}
		else
		{
			APIAgent.Instance.AccessPurchase(productId , client, strSuccessCB, strErrorCB, strCancelCB);
		}
	}
	
	//-------------------
	// 所持アイテム状態
	//-------------------
	public void RequestProducts(NpPurchaseParentController.requestCallback method, NpPurchaseParentController.requestErrorCallback errorMethod, string[] productList)
	{
		if ( m_platform == PLATFORM.PLATFORM_AU )
		{
			m_rqItemListCbMethod = method;
			m_rqItemListCbErrorMethod = errorMethod;
			_getListSuccess();
		}
		else
		{
			NpPurchaseController.RequestProducts(method, errorMethod, productList);
		}
	}
	
	//-------------------
	// リトライ
	//-------------------
	public void RetryTransaction()
	{
		if ( m_platform == PLATFORM.PLATFORM_AU )
		{
			Debug.Log("### au platform ###");
			ReSetCallBack();
			
			if( m_purchaseAuMarket == null )
			{
				Debug.Log("### m_purchaseAuMarket is null ###");
				return;
			}

			m_purchaseAuMarket.RetryTransaction(delegate(bool isReceiptExist, NpAuMarketReceiptData receiptData)
			{
				if(isReceiptExist)
				{
					Debug.Log("### 未完了 Transaction 有り ###");
					m_productId = receiptData.ItemId;
					SetPurchaseRequest(receiptData, "EndTransaction", "CbRetryFaild");
				}
				else
				{
					Debug.Log("### Transaction 無し ###");
				}
			}, delegate(string resultCode) {
				// 失敗処理
				Debug.Log ("### Transaction check 失敗 ###");
				m_errorCode = resultCode;
				purchaseRetryError(-1, string.Empty, resultCode);
			}
			);
		}
		else
		{
			NpPurchaseController.RetryTransaction( 
			                                      new NpPurchaseParentController.RetryTransactionSuccessCallback(purchaseRetrySuccess), 
			                                      new NpPurchaseParentController.RetryTransactionErrorCallback(purchaseRetryError)
			                                      );
		}
	}
	
	//-------------------
	// au側Transacion終了処理
	//-------------------
	private void EndTransaction()
	{
		Debug.Log("### Transaction 終了処理 ###");
		
		if ( m_platform != PLATFORM.PLATFORM_AU )
		{
			Debug.LogError("use Init(). Don't call me at au platform!");	
			return;
		}
		if( m_purchaseAuMarket == null )
		{
			return;
		}

		//課金処理完了処理
		m_purchaseAuMarket.SuccessPurchase(
		delegate() {
			EndTransactionSuccess();
		}, delegate(string resultCode){
			if( m_Component != null )
			{
				m_errorCode = resultCode;
				CbFaildFromGameServer();
			}
			else
			{
				CbRetryFaild();
			}
		}
		);
	}
	
	//-------------------
	// public key
	//-------------------
	private string GetPubKeyString()
	{
		string key1 = Encipher.Decrypt("");
		string key2 = Encipher.Decrypt("");
		string key3 = Encipher.Decrypt("");
		
		return (key1 + key2 + key3);
	}
	
	//-------------------
	// 課金定義ID
	//-------------------
	private string GetPurchaseActivityId()
	{
		string activityId = string.Empty;
		// プラットフォーム毎の課金定義ID取得
		switch( m_platform )
		{
		case PLATFORM.PLATFORM_AU:
			activityId = 60107.ToString("D6");
			break;
		case PLATFORM.PLATFORM_IOS:
			activityId = "060102";
			break;
		default:
			activityId = "060103";
			break;
		}
		return activityId;
	}
	
	//-------------------
	// ゲームサーバ側課金失敗
	//-------------------
	private void CbFaildFromGameServer()
	{
		DebugEx.LogLime("auDebug ゲーム側戻り失敗");
		//購入予定アイテムの状態通知
		if( m_errorCode != null )
		{
			Debug.LogError("au_purchase error : " + m_errorCode);

			var messages = new System.Collections.Generic.Dictionary<string, object>() {
				{ "Title", UIManager.LocalizeTitleKey("ERROR_BUY_CRYSTAL") },
				{ "Message", UIUtil.Format(UIManager.LocalizeKey("ERROR_BUY_CRYSTAL", "{0}"), m_errorCode) }
			};
			UIWindow win = (UIWindow)UIManager.ShowModal("ModalMessage", messages);
			win.CloseOnOutsideTouch = false;
		}
		else
		{
			Debug.LogError("au_purchase error : errorCode is null");
		}

		if ( m_Component != null && !string.IsNullOrEmpty(m_faildCall))
		{
			m_Component.SendMessage(m_faildCall);
			m_faildCall = null;
		}
	}
	
	//-------------------
	// キャンセル
	//-------------------
	private void CbCancell()
	{
		DebugEx.LogLime("auDebug 購入キャンセル");


		if ( m_Component != null  && !string.IsNullOrEmpty(m_cancelCall))
		{
			m_Component.SendMessage(m_cancelCall);
			m_cancelCall = null;
		}
	}
	//-------------------
	// リトライ成功（未実装）
	//-------------------
	private void CbRetrySuccess()
	{
		
	}
	//-------------------
	// リトライ失敗
	//-------------------
	private void CbRetryFaild()
	{
		DebugEx.LogLime("auDebug リトライ失敗");
	}
	
	public void purchaseRetrySuccess(int retryState, string responseSt)
	{
		m_callbackChecker.AddToCallbackList(_purchaseRetrySuccess, retryState, responseSt);
 	}
	
	public void purchaseRetryError(int retryState, string responseSt, string errorCode)
	{
		DebugEx.LogLime ("### do purchaseRetryError ");
		if(retryState != 201)
		{
			Debug.LogError ("purchaseRetryError: retryState=" + retryState + " errCode=" + errorCode);
		}
		m_callbackChecker.AddToCallbackList(_purchaseRetryError, retryState, responseSt, errorCode);
	}
	
	void _purchaseRetryError(int state, string res, string errorCode)
	{
		DebugEx.LogLime ("### _purchaseRetryError ");
	}
	
	void _purchaseRetrySuccess(int retryState, string res)
	{
		DebugEx.LogLime ("### retry 完了");
		if ( m_platform == PLATFORM.PLATFORM_AU )
		{
		}
		else
		{
			string activityId = PurchaseManager.Instance.GetPurchaseActivityId();
			string productId = null;
			string status = null;
			JSONObject jsonObject = new JSONObject(res);
			JSONObject pi_reqData = jsonObject.GetJSONObject("reqData");
			JSONObject pi_resData = jsonObject.GetJSONObject("resData");
			productId = pi_reqData.GetJSONObject(activityId).GetString("productId", string.Empty);
			status = pi_resData.GetJSONObject(activityId).GetString("status", string.Empty);
			if (status == "1")
			{
				SetPartyTruckData(productId);
			}
			if (masterDataManager.Instance.IsUserDataValid) {
				var productInfo = CacheProductMgr.SearchInfo(productId);
				var productStar = masterDataManager.Instance.shopData.GetProduct(m_productId);
				if (productStar != null && productInfo != null) {
					int starPiece = masterDataManager.Instance.userDataInfo.StarPiece;
					starPiece += (int)productInfo.NumInGame;
					if (productStar.ProductCategoryId == 2) {
						// クリスタルはここで加算する
						masterDataManager.Instance.userDataInfo.StarPiece = starPiece;
					}
				}
			}
		}
	}
	
	void _getListSuccess()
	{
		DebugEx.LogLime ("auDebug _getListSuccess");
		if (m_rqItemListCbMethod != null)
		{
			m_rqItemListCbMethod ( string.Empty );
		}
	}
	
	void _getListFaild()
	{
		DebugEx.LogLime ("auDebug _getListFaild");
		if (m_rqItemListCbErrorMethod != null)
		{
			// 番号は失敗から使用
			int key = 2;
			string errorCode = "999";

			m_rqItemListCbErrorMethod ( key, errorCode);
		}
	}
	
	private string ConvertToBase64(string st)
	{
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(st);
		return System.Convert.ToBase64String(bytes);
	}
	
	void SetPartyTruckData(string productId)
	{
		if(productId != null)
		{
			APIAgent.Instance.AddOListProductId(productId);
		}
	}
	
	private void EndTransactionSuccess()
	{
		if ( m_platform != PurchaseManager.PLATFORM.PLATFORM_AU )
		{
			Debug.LogError("use Init(). Don't call me at au platform!");	
			return;
		}
		DebugEx.LogLime ("auDebug リトライ成功");
		if (masterDataManager.Instance.IsUserDataValid) {
			if (m_productId != null && !m_productId.Equals (string.Empty)) {
				var product = masterDataManager.Instance.shopData.GetProduct (m_productId);
				if (product != null && product.ProductCategoryId == 2) {
							// クリスタルはここで加算する
					masterDataManager.Instance.userDataInfo.StarPiece += product.ItemNum;
				}
				SetPartyTruckData (m_productId);
			}
		}
		if ( m_Component != null && !string.IsNullOrEmpty(m_successCall))
		{
			m_Component.SendMessage(m_successCall);
			m_successCall = null;
		}
		else
		{
			int retryState = 1;
			purchaseRetrySuccess(retryState, string.Empty);
		}
	}
	
	private void SetPurchaseRequest(NpAuMarketReceiptData receiptData, string success, string faild)
	{
		APIAccessParameter param = new APIAccessParameter();
		APIRequestCreater pi_reqData = new APIRequestCreater();
		pi_reqData.Add("productId", receiptData.ItemId);
		pi_reqData.Add("receiptData", ConvertToBase64(receiptData.Receipt));
		pi_reqData.Add("signature", receiptData.Signature);
		System.Collections.Generic.Dictionary<string, string> requestData = new System.Collections.Generic.Dictionary<string, string>();
		requestData.Add(GetPurchaseActivityId(), pi_reqData.RequestValue());
		param.m_oDictRequest = requestData;
		APIAgent.Instance.Access(APIAccessId.ID.SHOP_PURCHASE_AU, this, success, faild, param);
	}
}
