/*
 * Connects Google Play billing events to the game. After one frame it hooks the purchase and setup
 * callbacks and starts the store. When setup succeeds it requests product details and logs them. A
 * successful purchase credits diamonds from the matching Purchase table row and saves the game.
 * Every purchase result signals the static finished stream, and a response of 7 also signals
 * alreadyOwned.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Linq;
using UniRx;
using Google2u;

public class AndroidStoreManager : MonoBehaviour {

	/// <summary>
	/// Static, so it is shared by every instance; FinishedAsObservable creates it lazily, and it
	/// stays null until something asks for it.
	/// </summary>
	public static Subject<Unit> finished;
	public static Subject<Unit> alreadyOwned;
	
	IEnumerator Start () {
		yield return null;

		Debug.Log ("AndroidStoreManger Initialize");
		AndroidInAppPurchaseManager.ActionProductPurchased  += onProductPurchased;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += onBillingSetupFinished;
		AndroidInAppPurchaseManager.instance.loadStore();
	}
	
	private void onBillingSetupFinished (BillingResult result) {
		// Unsubscribes first, so this handler does not run again if setup is reported later.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= onBillingSetupFinished;

		if(result.isFailure) {
			Debug.Log("AndroidStoreManager onBillingSetupFinished: Failed");
			return;
		}
		
		// Subscribed before the request is made, so the completion callback is in place when it
		// fires.
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished +=onRetriveProductsFinised;
		AndroidInAppPurchaseManager.instance.retrieveProducDetails ();
		
		Debug.Log("AndroidStoreManager onBillingSetupFinished: " + result.response + " " + result.message);	
		Debug.Log("@@@ " + AndroidInAppPurchaseManager.instance.inventory );
		Debug.Log("@@@ " + AndroidInAppPurchaseManager.instance.inventory.purchases.Count );
		Debug.Log("@@@ " + AndroidInAppPurchaseManager.instance.inventory.products.Count );
		// Details are logged only for configured SKUs that the inventory returns; the others are
		// skipped.
		foreach( var sku in AndroidNativeSettings.Instance.InAppProducts ){
			Debug.Log("AndroidStoreManager " + sku);
			GoogleProductTemplate p = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails(sku);

			if( p != null ){
				Debug.LogFormat("AndroidStoreManager {0}, {1}, {2}, {3}, {4}, {5}", p.title, p.price, p.description, p.SKU, p.priceAmountMicros, p.priceCurrencyCode);
			}
		}
	}

	private void onProductPurchased (BillingResult result) {	
		if (!result.isSuccess) {
			// Check if it's an old purchase (item already owned)
			if (result.response == 7) {
				OnAlreadyOwned();
				OnFinished();
				return;
			}else{
				// 問題発生
				Debug.Log ("Failed product: " + result.response + " " + result.message + " " + result.purchase.state );
				OnFinished();
				return;
			}
		}		
		
		// 購入成功
		GooglePurchaseTemplate p = result.purchase;
		Debug.LogFormat( "Purchase Info: {0} {1} {2} {3} {4} {5}", p.SKU, p.state, p.time, p.packageName, p.orderId, p.developerPayload );

		// Only PURCHASED changes the wallet; CANCELED and REFUNDED fall through to the save and
		// the finished signal unchanged.
		switch(p.state) {
		case GooglePurchaseState.PURCHASED:
			// Takes the first row whose _StoreId equals the purchased SKU; that row's _Diamond
			// value is the amount credited.
			var product = Purchase.Instance.Rows.Where (a => a._StoreId == p.SKU).FirstOrDefault ();
			GameModel.Current.MoneyInventory.DiamondWallet.Add(new ScottGarland.BigInteger(product._Diamond));
			GameModel.Current.SaveChanges();
			break;
		case GooglePurchaseState.CANCELED: break;
		case GooglePurchaseState.REFUNDED: break;
		}		

		GameModel.Current.SaveChanges();

		Debug.Log ("Success product: " + p.SKU + " is purchased" );
		OnFinished ();
	}
	
	void onRetriveProductsFinised (BillingResult result) {
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -=onRetriveProductsFinised;

		if(result.isSuccess) {
			Debug.Log("Success Billing init complete inventory contains: " + AndroidInAppPurchaseManager.instance.inventory.products.Count + " products");
		} else {
			Debug.Log ("Failed Billing init");
		}
	}

	public static IObservable<Unit> FinishedAsObservable () {
		// Creates the subject on the first call and returns that same subject to every later
		// caller.
		return finished ?? (finished = new Subject<Unit> ());
	}
	void OnFinished(){
		// If FinishedAsObservable has not been called yet, the subject is null and the signal is
		// dropped, not queued.
		if (finished != null) {
			finished.OnNext (Unit.Default);
		}
	}

	public static IObservable<Unit> AlreadyOwnedAsObservable () {
		return alreadyOwned ?? (alreadyOwned = new Subject<Unit> ());
	}
	void OnAlreadyOwned(){
		if (alreadyOwned != null) {
			alreadyOwned.OnNext (Unit.Default);
		}
	}
}
