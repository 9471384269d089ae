using System.Collections;
using System.Collections.Generic;
using SA.IOSNative.StoreKit;
using UnityEngine;
using SA.Common.Models;
using System;
using System.Runtime.InteropServices;
using Firebase.Crashlytics;

public class IAPManager : MonoBehaviour {

	static IAPManager _instance;
	public delegate void InitializeCallback(bool success);
	bool showActivityOnRefresh = false;
	bool isPurchasing = false;
	bool refreshReceiptOnInitialization = false;
	InitializeCallback m_InitializeCallback;
	bool retryingInitialize = false;
	bool refreshShowActivity = false;

	[DllImport("__Internal")]
	private static extern void _refreshReceipt (string gameObject);
	[DllImport("__Internal")]
	private static extern void _retrieveReceipt (string gameObject);

	public static IAPManager instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType (typeof(IAPManager)) as IAPManager;

			}

			return _instance;
		}
	}


	public void Initialize(bool refreshReceipt = false, InitializeCallback initializeCallback = null, bool retrying = false) {

		retryingInitialize = retrying;

		m_InitializeCallback = initializeCallback;
		refreshReceiptOnInitialization = refreshReceipt;
	}


    IEnumerator checkInternetConnection(Action<bool> action){
       WWW www = new WWW("https://google.com");
       yield return www;
       if (www.error != null) {
           action (false);
       } else {
           action (true);
       }
    }
        
    public static void StartNotifyServer() {
        Main.Instance.StartCoroutine(NotifyServer());
    }

	static IEnumerator NotifyServer()
	{

		var form = new WWWForm();
		form.AddField ("email", UserSettings.UserAccount);
		string plat = "";
		#if UNITY_IOS
		plat = "iOS";
		#elif UNITY_ANDROID
		plat = "android";
		#elif UNITY_STANDALONE_OSX
		plat = "OSX";
		#elif UNITY_EDITOR
		plat = "Editor";
		#endif
		form.AddField ("plat", plat);
		var request = UnityEngine.Networking.UnityWebRequest.Post ("https://subscriptions.example/utils/AppStore/notifySubscription.php", form);
		request.chunkedTransfer = false;
		request.Send ();
		yield return 0;

	}

    void OnInitializeComplete(Result result) { 

        if (m_InitializeCallback != null) {
                m_InitializeCallback (result.IsSucceeded);
            }

		if (!result.IsSucceeded) {
				LicenseManager.instance.LogError ("IAPInitFailed", "IAP Initialization Error", result.Error.Message);
				LicenseManager.instance.OnLicenseManagerError (LicenseManager.LicenseManagerError.unity_iap_failed, true, retryingInitialize);
		}
    }

    void OnInitializeComplete( OSX_Result result ) {

        
		if (!result.IsSucceeded) {
            LogUtils.Log ("OSX Initialization Failed" + result.error.code + ": " + result.error.description,false);
				LicenseManager.instance.LogError ("IAPInitFailed", "IAP Initialization Error", result.error.code + ": " + result.error.description);
				LicenseManager.instance.OnLicenseManagerError (LicenseManager.LicenseManagerError.unity_iap_failed, true, retryingInitialize);
		} 
    }

	public bool IsInitialized() {

        return false;
	}

	public void RefreshReceipt(bool showActivity) {
		refreshShowActivity = showActivity;
	}

	public void retrievedReceipt(string receipt) {
		if (string.IsNullOrEmpty (receipt)) {
			if (refreshShowActivity) {
				BoardManager.ShowActivity (true);
			}
			_refreshReceipt (this.gameObject.name);
		} else {
			LicenseManager.instance.receiptContent = receipt;
			LicenseManager.instance.OnAppReceiptRefreshed (refreshShowActivity);
		}
	}

	public void refreshSuccess(string receiptPath) {
		if (refreshShowActivity) {
			BoardManager.ShowActivity (false);
		}
		LicenseManager.instance.receiptContent = receiptPath;
		LicenseManager.instance.OnAppReceiptRefreshed(refreshShowActivity);
	}

	public void refreshFailed(string error) {
		if (refreshShowActivity) {
			BoardManager.ShowActivity (false);
		}
		LicenseManager.instance.LogError ("RefreshedReceiptFailed:" + error, "Refresh Receipt Error", "Failed to refresh: " + error);
		LicenseManager.instance.OnLicenseManagerError(LicenseManager.LicenseManagerError.refresh_receipt_failure, true, false);
	}
		
	public void PurchaseSubscription() {

		if (isPurchasing)
			return;
		BoardManager.ShowActivity (true);
		isPurchasing = true;
		string id = GetCurrentTargetSubscriptionId ();

		string eventToSend = "";
		if (id.Contains("year")) {
			eventToSend = "SubscribeYearPressed";
		} else if (id.Contains("upgrade")) {
			eventToSend = "SubscribeYearUpgradePressed";
		}
		GoogleAnalyticsHelper.LogEvent (eventToSend);

	}

    void OnTransactionComplete(PurchaseResult result) {
		
		BoardManager.ShowActivity (false);
		isPurchasing = false;
		if(result.State == PurchaseState.Purchased) {
         	PurchaseCompleted (result.ProductIdentifier);
         } else if (result.State == PurchaseState.Failed) {
			PurchaseFailed (result.Error.Code.ToString(), result.Error.Message);
         } else if (result.State == PurchaseState.Deferred) {

         } else if (result.State == PurchaseState.Restored) {
         	PurchaseCompleted (result.ProductIdentifier, false);
         } 
    }

	void OnTransactionComplete(OSXStoreKitResponse response) {

		BoardManager.ShowActivity (false);
		isPurchasing = false;
		if (response.state == OSXInAppPurchaseState.Purchased) {
			PurchaseCompleted(response.productIdentifier);
		} else if (response.state == OSXInAppPurchaseState.Failed) {
			PurchaseFailed ("", response.error);
		} else if (response.state == OSXInAppPurchaseState.Deferred) {

		} else if (response.state == OSXInAppPurchaseState.Restored) {
			PurchaseCompleted (response.productIdentifier, false);
		}

	}

	void PurchaseCompleted(string productId, bool notifyToServer=true) {

		string eventToSend = "";
		if (productId.Contains("year")) {
			eventToSend = "SubscribeYearSuccess";
		} else if (productId.Contains("upgrade")) {
			eventToSend = "SubscribeYearUpgradeSuccess";
		}
		GoogleAnalyticsHelper.LogEvent (eventToSend);
		LicenseManager.instance.PurchasedSubscription (productId);
        if (notifyToServer) {
            StartNotifyServer();
        }
	}

	void PurchaseFailed(string errorCode, string errorMessage) {

		string currentId = GetCurrentTargetSubscriptionId ();
		string eventToSend = "";
		string message = "Purchase failed: ";
		string extra = errorCode + ": " + errorMessage;
		if (currentId.Contains("year")) {
			eventToSend = "SubscribeYearFailed";
			message += "Year Subscription";
		} else if (currentId.Contains("upgrade")) {
			eventToSend = "SubscribeYearUpgradeFailed";
			message += "Year Upgrade Subscription";
		}
		LicenseManager.instance.LogError (eventToSend, message, extra);
		LicenseManager.instance.OnLicenseManagerError (LicenseManager.LicenseManagerError.failed_to_purchase, true, false);
	}

	public string GetSubscriptionPriceString() {
		GetCurrentTargetSubscriptionId ();
		return string.Empty;
	}

	string GetCurrentTargetSubscriptionId() {
		if (LicenseManager.currentSubscrition == LicenseManager.SubscriptionType.lifetime) {
			return LicenseManager.instance.GetSubscriptionUpgradeYearProductID();
		} else {
			return LicenseManager.instance.GetSubscriptionYearProductID();
		}
	}

}
