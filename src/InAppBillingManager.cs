/*
 * Wraps the Android in-app billing plugin in one persistent object that turns the plugin's static
 * callback events into status values the game can poll. Awake keeps a single instance and calls
 * Initialize, which creates a child object carrying the plugin's manager component and subscribes
 * to its events. StartBillingService must then run before any request is accepted. Purchase and
 * restore requests run at once when support is already SUPPORTED, or wait in a WAIT_*_START state
 * that Update releases once the support callback answers. Signed purchase data from the plugin is
 * parsed into a transaction buffer that CheckPurchaseTransaction searches by product id.
 */
using UnityEngine;
using System.Collections.Generic;

using LitJson;

// アプリ内課金管理クラス
public class InAppBillingManager : MonoBehaviour
{
	// 課金サービスサポート状況
	public enum eBillingSupportedStatus
	{
		NONE,		// なし
		CHECKING,	// 課金サービスサポート状況チェック中
		SUPPORTED,	// 課金サービスサポートしている
		UNSUPPORTED	// 課金サービスサポートしていない
	};

	// 課金処理結果
	public enum ePurchaseResult
	{
		SUCCESS,		// 課金成功
		CANCEL,			// 課金キャンセル
		REFUND,			// 課金払い戻し
		UNKNOWN,		// 課金記録がない
	};

	// 課金処理状態
	public enum ePurchaseStatus
	{
		NONE,				// なし
		WAIT_PURCHASE_START,// 課金開始待ち
		WAIT_PURCHASE_RESULT,// 課金処理待ち
		PURCHASE_SUCCEEDED,	// 課金成功
		PURCHASE_CANCELED,	// 課金キャンセル
		PURCHASE_FAILED,	// 課金失敗
	};

	// 課金リストア処理状態
	public enum eRestoreStatus
	{
		NONE,				// なし
		WAIT_RESTORE_START,	// 課金リストア処理開始待ち
		WAIT_RESTORE_RESULT,// 課金リストア処理結果待ち
		RESTORE_SUCCEEDED,	// 課金リストア成功
		RESTORE_FAILED		// 課金リストア失敗
	};

	// 課金の注文データ
	public struct sOrderData
	{
		public string notificationId;	// 通知ID
		public string orderId;			// 注文ID
		public string packageName;		// パッケージ名
		public string productId;		// アイテムID
		public long purchaseTime;		// 課金時間
		public int purchaseState;		// 課金状態
	};

	// 課金のトランザクション情報データ構造
	public struct sTransactionData
	{
		public string signed_data;	// 課金サーバーからのレスポンスデータ
		public string signature;	// RSA署名
		public long nonce;			// CSRF対策ナンス
		public List<sOrderData> orders;	// 注文データ
	};

	/// <summary>
	/// Set only at the end of a successful Initialize and cleared by FinalizeInner. Both of those
	/// methods and StartBillingService return early based on it, so repeated calls do nothing.
	/// </summary>
	private bool m_b_initialized = false;	// 初期化しているか
	private GameObject m_iab_android_manager_obj = null;	// Android用の課金マネージャオブジェクト
	private IABAndroidManager m_iab_android_manager = null;	// Android用の課金マネージャインスタンス
	/// <summary>
	/// Guards StartBillingService and StopBillingService against running twice. While it is false,
	/// RequestPurchaseProduct, RequestRestoreTransactions and both abort methods return false, and
	/// CheckPurchaseTransaction returns UNKNOWN.
	/// </summary>
	private bool m_b_billing_service_started = false;		// 課金サービスを開始しているか

	/// <summary>
	/// StartBillingService moves this from NONE to CHECKING, and only billingSupportedEvent moves
	/// it on to SUPPORTED or UNSUPPORTED. Requests made during CHECKING are deferred rather than
	/// refused.
	/// </summary>
	private eBillingSupportedStatus m_billing_supported_status = eBillingSupportedStatus.NONE;		// 課金サービスサポート状況
	private ePurchaseStatus m_purchase_status = ePurchaseStatus.NONE;		// 課金処理状態
	/// <summary>
	/// Holds the id of the pending or in-flight purchase. The succeeded, cancelled and failed
	/// handlers ignore callbacks whose product id differs from it.
	/// </summary>
	private string m_product_id = null;		// 製品ID
	private eRestoreStatus m_restore_status = eRestoreStatus.NONE;			// 課金リストア処理状態
	/// <summary>
	/// Cleared by each RequestRestoreTransactions. It is filled with the plugin's error text only
	/// when a restore fails while its result is awaited.
	/// </summary>
	private string m_restore_result = null;									// 課金リストア結果
	/// <summary>
	/// Set by PurchaseProductInner and RestoreTransactionsInner. The Outer flag is the caller's
	/// switch, set through SetOuterRecordTransactions. If either flag is true,
	/// purchaseSignatureVerifiedEvent records the signed data.
	/// </summary>
	private bool m_b_inner_record_transactions = false;						// 課金トランザクション情報を記録するか(Inner)
	private bool m_b_outer_record_transactions = false;						// 課金トランザクション情報を記録するか(Outer)
	/// <summary>
	/// True only while RecordTransactions runs, so the buffer clear in Update never runs in the
	/// middle of a record.
	/// </summary>
	private bool m_b_recording_transaction = false;							// 課金情報を記録中か
	/// <summary>
	/// Created by StartBillingService and set to null by StopBillingService, so it exists only
	/// while the service is started. Each entry is one parsed signed-data payload that has at least
	/// one order.
	/// </summary>
	private List<sTransactionData> m_transaction_data = null;				// 課金のトランザクション情報データ
	
	private static InAppBillingManager s_instance = null;					// このクラスのインスタンス

	// 起動時処理
	void Awake()
	{
		// シングルトン化
		if (s_instance == null) {
			s_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (this != s_instance) {
			// A second copy is destroyed before it can call Initialize, so only the first instance
			// holds the plugin subscriptions.
			GameObject.Destroy(gameObject);
			return;
		}
		// Initialize itself also returns early for any object that is not s_instance.
		Initialize();
	}
	// ゲームを通して最初のフレーム更新の前に呼ばれる処理
	void Start()
	{
	}
	// 更新処理
	void Update()
	{
		// 課金リストア処理開始
		if (m_restore_status == eRestoreStatus.WAIT_RESTORE_START) {
			// A restore queued while support was still being checked is sent here once the
			// callback reports SUPPORTED. UNSUPPORTED or NONE drops the request back to NONE
			// without any other signal, so callers see that only through GetRestoreStatus.
			switch (m_billing_supported_status) {
			case eBillingSupportedStatus.SUPPORTED:	// 課金サービスサポートしている
				RestoreTransactionsInner();
				break;
			case eBillingSupportedStatus.CHECKING:	// 課金サービスサポート状況チェック中
				// まだチェック中なので何もしない
				break;
			default:
				m_restore_status = eRestoreStatus.NONE;
				break;
			}
		}
		// 課金開始処理
		if (m_purchase_status == ePurchaseStatus.WAIT_PURCHASE_START) {
			// The same deferral applies to purchases: the product id stored by
			// RequestPurchaseProduct is sent through PurchaseProductInner. If support never
			// arrived, the request is dropped to NONE.
			switch (m_billing_supported_status) {
			case eBillingSupportedStatus.SUPPORTED:	// 課金サービスサポートしている
				PurchaseProductInner();
				break;
			case eBillingSupportedStatus.CHECKING:	// 課金サービスサポート状況チェック中
				// まだチェック中なので何もしない
				break;
			default:
				m_purchase_status = ePurchaseStatus.NONE;
				break;
			}
		}
		// 課金して結果を待っているとき、リストアしていて結果を待っているときは、Inner記録を終了する
		if (m_purchase_status != ePurchaseStatus.WAIT_PURCHASE_RESULT &&
			m_restore_status == eRestoreStatus.WAIT_RESTORE_RESULT) {
			// The inner flag is cleared whenever a restore is awaiting its result and no purchase
			// is awaiting one. Nothing else in this class sets the flag back to false.
			m_b_inner_record_transactions = false;
		}
		// 保持している記録が残っていたら破棄する
		if (m_b_outer_record_transactions == false && m_b_inner_record_transactions == false &&
			m_transaction_data != null && m_transaction_data.Count > 0 &&
			m_b_recording_transaction == false) {
			// For example, after SetOuterRecordTransactions(false), with the inner flag already
			// off, the next frame discards every stored transaction, and CheckPurchaseTransaction
			// then returns UNKNOWN.
			m_transaction_data.Clear();
		}
	}
	// ゲームオブジェクトが破棄される時の処理
	void OnDestroy()
	{
		// FinalizeInner runs from both OnDestroy and OnApplicationQuit. Its m_b_initialized check
		// makes the second call return at once.
		FinalizeInner();
	}
	// アプリケーションが終了するときの処理
	void OnApplicationQuit()
	{
		FinalizeInner();
	}

	// インスタンスを取得する
	public static InAppBillingManager GetInstance()
	{
		return s_instance;
	}

	// 初期化処理
	public void Initialize()
	{
		if (m_b_initialized == true) {
			return;
		}
		// シングルトン化
		if (this != s_instance) {
			return;
		}
		// 課金サービスサポート状況をリセットする
		m_billing_supported_status = eBillingSupportedStatus.NONE;
		// 課金の処理状態をリセットする
		m_purchase_status = ePurchaseStatus.NONE;
		// 課金リストアの処理状態をリセットする
		m_restore_status = eRestoreStatus.NONE;
		// Android用の課金用ゲームオブジェクトの作成
		m_iab_android_manager_obj = new GameObject(gameObject.name + "_IABManagerObj");
		if (m_iab_android_manager_obj == null) {
			return;
		}
		// Android用の課金マネージャコンポーネントを取得
		m_iab_android_manager = m_iab_android_manager_obj.AddComponent<IABAndroidManager>();
		if (m_iab_android_manager == null) {
			GameObject.Destroy(m_iab_android_manager_obj);
			m_iab_android_manager_obj = null;
			return;
		}
		// 自オブジェクトを親オブジェクトに設定
		m_iab_android_manager_obj.transform.parent = gameObject.transform;
		// 課金用ゲームオブジェクトを破棄しない
		DontDestroyOnLoad(m_iab_android_manager_obj);
		// コールバックするメソッドを登録
		IABAndroidManager.billingSupportedEvent += billingSupportedEvent;
		IABAndroidManager.purchaseSignatureVerifiedEvent += purchaseSignatureVerifiedEvent;
		IABAndroidManager.purchaseSucceededEvent += purchaseSucceededEvent;
		IABAndroidManager.purchaseCancelledEvent += purchaseCancelledEvent;
		IABAndroidManager.purchaseRefundedEvent += purchaseRefundedEvent;
		IABAndroidManager.purchaseFailedEvent += purchaseFailedEvent;
		IABAndroidManager.transactionsRestoredEvent += transactionsRestoredEvent;
		IABAndroidManager.transactionRestoreFailedEvent += transactionRestoreFailedEvent;
		// The events are static, so each handler keeps this instance referenced until
		// FinalizeInner removes the same handlers. This flag is set last, so an early return above
		// leaves the object uninitialized, and Initialize can be called again.
		m_b_initialized = true;
	}
	// 初期化処理をしているかを取得する
	public bool IsInitialized()
	{
		return m_b_initialized;
	}
	// 終了処理
	public void FinalizeInner()
	{
		if (m_b_initialized == false) {
			return;
		}
		// シングルトン化
		if (this != s_instance) {
			return;
		}
		// 課金サービスを終了する
		StopBillingService();
		// コールバックメソッドの登録を解除する
		IABAndroidManager.billingSupportedEvent -= billingSupportedEvent;
		IABAndroidManager.purchaseSignatureVerifiedEvent -= purchaseSignatureVerifiedEvent;
		IABAndroidManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		IABAndroidManager.purchaseCancelledEvent -= purchaseCancelledEvent;
		IABAndroidManager.purchaseRefundedEvent -= purchaseRefundedEvent;
		IABAndroidManager.purchaseFailedEvent -= purchaseFailedEvent;
		IABAndroidManager.transactionsRestoredEvent -= transactionsRestoredEvent;
		IABAndroidManager.transactionRestoreFailedEvent -= transactionRestoreFailedEvent;
		// 課金の処理状態をリセットする
		m_purchase_status = ePurchaseStatus.NONE;
		// 課金リストアの処理状態をリセットする
		m_restore_status = eRestoreStatus.NONE;
		// 課金サービスサポート状況をリセットする
		m_billing_supported_status = eBillingSupportedStatus.NONE;
		// Android用の課金マネージャ
		m_iab_android_manager = null;
		// Android用の課金用ゲームオブジェクトの破棄
		GameObject.Destroy(m_iab_android_manager_obj);
		m_iab_android_manager_obj = null;
		m_b_initialized = false;
	}
	// 課金サービスを開始する
	public void StartBillingService()
	{
		// A second call while the service is started returns here, so the existing transaction
		// buffer is not replaced.
		if (m_b_billing_service_started == true) {
			return;
		}
		// 初期化していないので何もしない
		if (m_b_initialized == false) {
			return;
		}
		// 課金サービスサポート状況をチェック中にする
		m_billing_supported_status = eBillingSupportedStatus.CHECKING;
		// 課金サーバで証明書を検証するためにAndroidの課金サービスに渡す公開鍵
		string public_key = "your public key from the Android developer portal here";
		// デバッグで使用している公開鍵
		public_key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		// 課金トランザクション情報格納バッファの作成
		m_transaction_data = new List<sTransactionData>();
		// From here on, requests are accepted. Until billingSupportedEvent fires, they are queued
		// as WAIT_*_START and Update sends them later.
		m_b_billing_service_started = true;
	}
	// 課金サービスを終了する
	public void StopBillingService()
	{
		// Resets every status and drops the buffer, so stored transactions are lost.
		// CheckPurchaseTransaction returns UNKNOWN until the service starts again and new data is
		// recorded.
		if (m_b_billing_service_started == false) {
			return;
		}
		// 課金の処理状態をリセットする
		m_purchase_status = ePurchaseStatus.NONE;
		// 課金リストアの処理状態をリセットする
		m_restore_status = eRestoreStatus.NONE;
		// 課金サービスサポート状況をリセットする
		m_billing_supported_status = eBillingSupportedStatus.NONE;
		// 課金トランザクション情報格納バッファの破棄
		m_transaction_data = null;
		m_b_billing_service_started = false;
	}
	// 製品を購入要求リクエストを送る
	public bool RequestPurchaseProduct(string i_product_id)
	{
		if (m_b_billing_service_started == false) {
			return false;
		}
		// b_request means the purchase is sent right now. b_success is the return value when
		// nothing is sent.
		bool b_request = false;
		bool b_success = true;
		// SUPPORTED sends at once. CHECKING queues the request and returns true, so true does not
		// mean the plugin was called. NONE or UNSUPPORTED clears the request and returns false.
		switch (m_billing_supported_status) {
		case eBillingSupportedStatus.SUPPORTED:	// 課金サービスサポートしている
			b_request = true;
			m_product_id = i_product_id;
			break;
		case eBillingSupportedStatus.CHECKING:	// 課金サービスサポート状況チェック中
			m_purchase_status = ePurchaseStatus.WAIT_PURCHASE_START;
			m_product_id = i_product_id;
			break;
		default:
			m_purchase_status = ePurchaseStatus.NONE;
			m_product_id = null;
			b_success = false;
			break;
		}
		if (b_request == false) {
			return b_success;
		}
		PurchaseProductInner();
		return true;
	}
	// 製品を購入要求リクエストを送る(Inner)
	private void PurchaseProductInner()
	{
		// A null id leaves the status exactly as it was.
		if (m_product_id == null) {
			return;
		}
		// The status changes before the plugin call. The result handlers act only while the status
		// is WAIT_PURCHASE_RESULT.
		m_purchase_status = ePurchaseStatus.WAIT_PURCHASE_RESULT;
		m_b_inner_record_transactions = true;
		IABAndroid.purchaseProduct(m_product_id);
	}
	// 課金記録の復元を要求リクエストを送る
	public bool RequestRestoreTransactions()
	{
		if (m_b_billing_service_started == false) {
			return false;
		}
		bool b_request = false;
		bool b_success = true;
		m_restore_result = null;
		// Uses the same three-way split as RequestPurchaseProduct, and CHECKING again returns true
		// without sending anything.
		switch (m_billing_supported_status) {
		case eBillingSupportedStatus.SUPPORTED:	// 課金サービスサポートしている
			b_request = true;
			break;
		case eBillingSupportedStatus.CHECKING:	// 課金サービスサポート状況チェック中
			m_restore_status = eRestoreStatus.WAIT_RESTORE_START;
			break;
		default:
			m_restore_status = eRestoreStatus.NONE;
			b_success = false;
			break;
		}
		if (b_request == false) {
			return b_success;
		}
		RestoreTransactionsInner();
		return true;
	}
	// 課金記録の復元を要求リクエストを送る
	private void RestoreTransactionsInner()
	{
		// 課金サービスへの復元要求は行わず、状態のみ更新する
		m_restore_status = eRestoreStatus.WAIT_RESTORE_RESULT;
		// Turns on inner recording, so signed data reported while the restore is pending goes into
		// the buffer.
		m_b_inner_record_transactions = true;
	}
	// 課金の完了通知要求リクエストを送る
	public bool RequestConfirmNotifications()
	{
		// 本プログラムではこの処理で完了通知は行わない
		return true;
	}
	// 課金のトランザクション情報データから課金状態を取得する
	public ePurchaseResult CheckPurchaseTransaction(string i_product_id)
	{
		if (m_b_billing_service_started == false) {
			return ePurchaseResult.UNKNOWN;
		}
		// 課金トランザクション情報格納バッファがない
		if (m_transaction_data == null) {
			return ePurchaseResult.UNKNOWN;
		}
		// 課金トランザクション情報格納バッファが空である
		if (m_transaction_data.Count <= 0) {
			return ePurchaseResult.UNKNOWN;
		}
		ePurchaseResult ret = ePurchaseResult.UNKNOWN;
		int is_cnt;
		sTransactionData tr_data;
		// 課金トランザクション情報格納バッファのトランザクション情報数分ループ
		for (is_cnt = 0; is_cnt < m_transaction_data.Count; is_cnt++) {
			tr_data = m_transaction_data[is_cnt];
			// 注文データの受け取りがない
			if (tr_data.orders == null) {
				continue;
			}
			if (tr_data.orders.Count <= 0) {
				continue;
			}
			int io_cnt;
			// 注文データの受け取り数分ループ
			for (io_cnt = 0; io_cnt < tr_data.orders.Count; io_cnt++) {
				// 購入検索するアイテムIDと違う
				if (tr_data.orders[io_cnt].productId.CompareTo(i_product_id) != 0) {
					continue;
				}
				switch (tr_data.orders[io_cnt].purchaseState) {
				case 0:	// 購入
					ret = ePurchaseResult.SUCCESS;
					break;
				case 1:	// キャンセル
					ret = ePurchaseResult.CANCEL;
					break;
				case 2:	// 払い戻し
					ret = ePurchaseResult.REFUND;
					break;
				default:
					break;
				}
			}
		}
		return ret;
	}
	// 課金処理の中断処理要求リクエストを送る
	public bool RequestAbortPurchase()
	{
		if (m_b_billing_service_started == false) {
			return false;
		}
		bool b_request = false;
		// Only a request not yet sent (NONE or WAIT_PURCHASE_START) can be aborted. Once the
		// plugin has been called, or a result has arrived, this returns false and leaves the
		// status as it is.
		switch (m_purchase_status) {
		case ePurchaseStatus.NONE:				// 無し
		case ePurchaseStatus.WAIT_PURCHASE_START:// 課金開始待ち
			b_request = true;
			m_purchase_status = ePurchaseStatus.NONE;
			break;
		}
		return b_request;
	}
	// 課金リストア処理の中断要求リクエストを送る
	public bool RequestAbortRestore()
	{
		if (m_b_billing_service_started == false) {
			return false;
		}
		bool b_request = false;
		// Restores follow the same rule: WAIT_RESTORE_RESULT and the finished states cannot be
		// aborted here.
		switch (m_restore_status) {
		case eRestoreStatus.NONE:					// 無し
		case eRestoreStatus.WAIT_RESTORE_START:	// 課金リストア処理開始待ち
			b_request = true;
			m_restore_status = eRestoreStatus.NONE;
			break;
		}
		return b_request;
	}
	// 課金サービスサポート状況を取得する
	public eBillingSupportedStatus GetBillingSupportedStatus()
	{
		return m_billing_supported_status;
	}
	// 課金処理状態を取得する
	public ePurchaseStatus GetPurchaseStatus()
	{
		return m_purchase_status;
	}
	// 課金リストア処理状態を取得する
	public eRestoreStatus GetRestoreStatus()
	{
		return m_restore_status;
	}
	// 課金トランザクション記録を行うかを設定する
	public void SetOuterRecordTransactions(bool i_b_record)
	{
		m_b_outer_record_transactions = i_b_record;
	}
	// 課金トランザクション記録がある場合に課金完了通知要求リクエストを送る
	public void RequestConfirmNotificationsIfTransactionsExists()
	{
		// 課金トランザクション情報格納バッファがない
		if (m_transaction_data == null) {
			return;
		}
		// The buffer is absent whenever the service is stopped, so this does nothing then.
		if (m_transaction_data.Count > 0) {
			RequestConfirmNotifications();
		}
	}

	// 課金サービスサポートできる時に呼ばれる処理
	void billingSupportedEvent(bool isSupported)
	{
		// This is the only way out of CHECKING. Queued requests wait in Update until it arrives.
		if (isSupported) {
			m_billing_supported_status = eBillingSupportedStatus.SUPPORTED;
		} else {
			m_billing_supported_status = eBillingSupportedStatus.UNSUPPORTED;
		}
	}
	// 課金した際に署名を確認する時に呼ばれる処理
	void purchaseSignatureVerifiedEvent(string signedData, string signature)
	{
		// With both recording flags off, the signed data is dropped rather than buffered.
		if (m_b_outer_record_transactions == true || m_b_inner_record_transactions == true) {
			m_b_recording_transaction = true;
			RecordTransactions(signedData, signature);
			m_b_recording_transaction = false;
		}
	}
	// 課金情報を記録を行う
	private void RecordTransactions(string signedData, string signature)
	{
		// Returns when the service is not started, because the buffer exists only then.
		if (m_transaction_data == null) {
			return;
		}
		JsonData jsonParse = JsonMapper.ToObject(signedData);
		if (jsonParse == null) {
			return;
		}
		// The nonce and orders keys must both be present. A payload that lacks either one records
		// nothing.
		if (jsonParse["nonce"] == null || jsonParse["orders"] == null) {
			return;
		}
		int num = jsonParse["orders"].Count;
		if (num <= 0) {
			return;
		}
		int i = 0;
		sTransactionData tr_data = new sTransactionData();
		tr_data.orders = new List<sOrderData>();
		tr_data.orders.Clear();
		// Parsing stops at the first order that lacks a required field, and the orders before it
		// are kept. For example, with three orders where the second lacks orderId, only the first
		// is stored.
		for (i = 0; i < num; i++) {
			sOrderData dt = new sOrderData();
			if (jsonParse["orders"][i]["notificationId"] == null) {
				break;
			}
			dt.notificationId = (string)jsonParse["orders"][i]["notificationId"];
			if (jsonParse["orders"][i]["orderId"] == null) {
				break;
			}
			dt.orderId = (string)jsonParse["orders"][i]["orderId"];
			if (jsonParse["orders"][i]["packageName"] == null) {
				break;
			}
			dt.packageName = (string)jsonParse["orders"][i]["packageName"];
			if (jsonParse["orders"][i]["productId"] == null) {
				break;
			}
			dt.productId = (string)jsonParse["orders"][i]["productId"];
			if (jsonParse["orders"][i]["purchaseTime"] == null) {
				break;
			}
			dt.purchaseTime = (long)jsonParse["orders"][i]["purchaseTime"];
			if (jsonParse["orders"][i]["purchaseState"] != null) {
				dt.purchaseState = (int)jsonParse["orders"][i]["purchaseState"];
			} else {
				// -1 marks a missing state, and CheckPurchaseTransaction's switch ignores it.
				dt.purchaseState = -1;
			}
			tr_data.orders.Add(dt);
		}
		// A payload is stored only if it yields at least one complete order. It is stored together
		// with its raw signed data, signature and nonce.
		if (tr_data.orders.Count > 0) {
			tr_data.signed_data = signedData;
			tr_data.signature = signature;
			tr_data.nonce = (long)jsonParse["nonce"];
			m_transaction_data.Add(tr_data);
		}
	}
	// 課金が成功した時に呼ばれる処理
	void purchaseSucceededEvent(string productId)
	{
		// Callbacks for another id, or arriving outside WAIT_PURCHASE_RESULT, are ignored. So a
		// late or repeated callback cannot change a status that is already finished.
		if (m_purchase_status == ePurchaseStatus.WAIT_PURCHASE_RESULT && m_product_id != null) {
			if (productId.CompareTo(m_product_id) == 0) {
				m_purchase_status = ePurchaseStatus.PURCHASE_SUCCEEDED;
			}
		}
	}
	// 課金がキャンセルされた時に呼ばれる処理
	void purchaseCancelledEvent(string productId)
	{
		if (m_purchase_status == ePurchaseStatus.WAIT_PURCHASE_RESULT && m_product_id != null) {
			if (productId.CompareTo(m_product_id) == 0) {
				m_purchase_status = ePurchaseStatus.PURCHASE_CANCELED;
			}
		}
	}
	// 課金を払い戻した時に呼ばれる処理
	void purchaseRefundedEvent(string productId)
	{
		// 今のプログラムでは何もしない
	}
	// 課金が失敗した時に呼ばれる処理
	void purchaseFailedEvent(string productId)
	{
		// Uses the same filter as success. FAILED, like CANCELED, stays until another purchase
		// request or StopBillingService.
		if (m_purchase_status == ePurchaseStatus.WAIT_PURCHASE_RESULT && m_product_id != null) {
			if (productId.CompareTo(m_product_id) == 0) {
				m_purchase_status = ePurchaseStatus.PURCHASE_FAILED;
			}
		}
	}
	// アプリ内課金されたトランザクションを復元するときに呼ばれる処理
	void transactionsRestoredEvent()
	{
		// A restore callback is applied only while a restore result is awaited. In any other state
		// it is dropped.
		if (m_restore_status == eRestoreStatus.WAIT_RESTORE_RESULT) {
			m_restore_status = eRestoreStatus.RESTORE_SUCCEEDED;
		}
	}
	// アプリ内課金されたトランザクションを復元するのに失敗したときに呼ばれる処理
	void transactionRestoreFailedEvent(string error)
	{
		if (m_restore_status == eRestoreStatus.WAIT_RESTORE_RESULT) {
			m_restore_status = eRestoreStatus.RESTORE_FAILED;
			m_restore_result = error;
		}
	}
}
