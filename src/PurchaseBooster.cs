/*
 * Runs an in-app purchase through Unibill for one button and records the result in PlayerPrefs. A
 * one-time item that is already owned swaps to purchasedButton at Start. Otherwise Clicked starts
 * a purchase, or restores transactions when inAppString is empty. The purchase, cancel and failure
 * handlers attach to Unibiller's static events, so every attached instance sees every purchase.
 */
using UnityEngine;

public class PurchaseBooster : MonoBehaviour {

	public string inAppString;
	public string playerPref;
	public int value;
	public TweenPosition windowTween;
	
	public GameObject callbackObj;
	public string callbackFunc;
	
	public TweenAlpha spinnerTween;
	public TweenAlpha successTween;


	static bool bSupported;
	static bool bInit = false;
	public bool oneTimePurchase;
	public GameObject purchaseButton;
	public GameObject purchasedButton;

	private PurchasableItem[] items;
	private bool bRegistered;
	bool bPurchasing;
	bool bTimeNormal = true;

	bool purchaseOnce = true;

	// Use this for initialization
	void Start ()
	{

		Unibiller.onTransactionsRestored += onTransactionsRestored;

		if (oneTimePurchase && PlayerPrefs.GetInt(playerPref) >= 1)
		{
			if (purchasedButton != null)
				purchasedButton.SetActive(true);
			this.gameObject.SetActive(false);

		}
		else
		{
			if (purchasedButton != null)
				purchasedButton.SetActive(false);
			// Only one-time items listen from Start; repeatable ones attach their handlers on
			// Clicked.
			if (oneTimePurchase)
			{
				RegisterEvents();
			}
		}

		
	}

	void RegisterEvents()
	{
		// The flag keeps handlers from being added twice, which would run them twice per event.
		if (!bRegistered)
		{
			Unibiller.onPurchaseFailed += onFailed;
			Unibiller.onPurchaseComplete += onPurchased;
			Unibiller.onPurchaseCancelled += onCancelled;
			bRegistered = true;
		}
	}
	
	void UnRegisterEvents()
	{
		if (bRegistered)
		{
			Unibiller.onPurchaseFailed -= onFailed;
			Unibiller.onPurchaseComplete -= onPurchased;
			Unibiller.onPurchaseCancelled -= onCancelled;
		
			bRegistered = false;
		}
	}
	void BillingSupported (bool supported)
	{
	}

	void OnDestroy()
	{
		// Unibiller's events are static, so without this the destroyed component would still be
		// called.
		Unibiller.onTransactionsRestored -= onTransactionsRestored;		
		UnRegisterEvents();
	}		


	public void Clicked()
	{
		if(purchaseOnce)
		{
		if (string.IsNullOrEmpty(inAppString))
		{
			Unibiller.restoreTransactions();
			return;
		}

		
			print("try to make purchase");
			RegisterEvents();
			Unibiller.initiatePurchase(inAppString);
		}
	}
	
	void ToggleTimeScale()
	{
	}
			
	void RestoreComplete ()
	{
	
	}
	
	void PurchaseSuccess (string product, string receipt, int id)
	{
	}

	void PurchaseSuccess (string productid)
	{
	}
	

	
	void PurchaseCancelled (string err)
	{
	}

	void PurchaseFailed (string err)
	{		
	}

	void UnRegister()
	{
	}

	void RestoreFailed (string err)
	{
	}


	void onBillerReady(UnibillState state) {
		Debug.Log("onBillerReady:" + state);
	}
	
	void onTransactionsRestored (bool success) {
		Debug.Log("Transactions restored.");
	}
	
	void onPurchased(PurchasableItem e) {

		if (e.Id.Contains(inAppString))
		{
			UnRegisterEvents();
			// Contains is a substring match. The number under playerPref grows by value, starting
			// from 0 if unset.
			PlayerPrefs.SetInt(playerPref, PlayerPrefs.GetInt(playerPref,0)+value);

			if (oneTimePurchase)
			{
				if (purchasedButton != null)
					purchasedButton.SetActive(true);
				this.gameObject.SetActive(false);

			}
		}

		// These checks run for any purchased id in each instance whose handlers are attached. They
		// set fixed PlayerPrefs flags and tell AdHandler when ads are removed.
		if (e.Id.Contains("com.norveto.trinacrusha.adremoval")){
			PlayerPrefs.SetInt("adremoved", 1);
			AdHandler.AdRemovalPurchased();
		}

		if (e.Id.Contains("com.norveto.trinacrusha.fivelives")){
			PlayerPrefs.SetInt("AddTime", 1);
		}

		if (e.Id.Contains("com.norveto.trinacrusha.fivehearts")){
		}

		if (e.Id.Contains("com.norveto.trinacrusha.threecolorbombs")){
		}

		if (e.Id.Contains("com.norveto.trinacrusha.regen")){
			PlayerPrefs.SetInt("adremoved", 1);
		}

		if (e.Id.Contains("com.norveto.trinacrusha.extramoves")){
			PlayerPrefs.SetInt("ExtraMoves", 1);
		}

		if (e.Id.Contains("com.norveto.trinacrusha.extratime")){
			PlayerPrefs.SetInt("ExtraTime", 1);
		}

		if (e.Id.Contains("com.norveto.trinacrusha.fivebombs")){
		}
	}
	
	void onCancelled(PurchasableItem item) {
		
		if (item.Id.Contains(inAppString))
		{
			// A repeatable item stops listening after a cancel, while a one-time item keeps its
			// handlers so a later purchase is still recorded.
			if (!oneTimePurchase)
			{
				UnRegisterEvents();
			}
		}
		Debug.Log("Purchase cancelled: " + item.Id);
		purchaseOnce = true;
	}	
	void onFailed(PurchasableItem item) {
		if (item.Id.Contains(inAppString))
		{
			if (!oneTimePurchase)
			{
				UnRegisterEvents();
			}
		}
		Debug.Log("Purchase failed: " + item.Id);
		purchaseOnce = true;
	}

}
