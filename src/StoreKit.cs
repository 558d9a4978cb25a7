using UnityEngine;

// this gets added to the scene and does all the work of getting product info and making purchases
// this should be in the scene when this store is being shown (on the main menu for example)
public class StoreKit : MonoBehaviour
{
	private bool mEnabled = false;
	private bool mIsPurchasing = false;
	private bool mIsWaitingForSuccess = false;
	private float mTimeOutSeconds = 10;
	private float mPurchaseTimer = 0;
	private PurchaseManager.GameChunk mCurrentlyPurchasingChunk;

	// called when the store is added to the scene
	public void Start()
	{
		Debug.Log( "StoreKit : Start" );

		mEnabled = true;

		// init up the iabv3 plugin
		string key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

		// Handlers are added on every Start and removed in Stop, so Start and Stop must pair or
		// events fire twice.
		IABAndroid.init( key );

		// listen for purchasing events
		IABAndroidManager.purchaseSucceededEvent += purchaseSucceededEvent;
		IABAndroidManager.purchaseCancelledEvent += purchaseCancelledEvent;
		IABAndroidManager.purchaseFailedEvent += purchaseFailedEvent;
		
		// listen for restoring events
		IABAndroidManager.transactionsRestoredEvent += transactionsRestoredEvent;
		IABAndroidManager.transactionRestoreFailedEvent += transactionRestoreFailedEvent;
	}


	// called when leaving the StoreUI
	public void Stop()
	{
		Debug.Log( "StoreKit : Stop" );

		// remove our event listeners
		IABAndroidManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		IABAndroidManager.purchaseCancelledEvent -= purchaseCancelledEvent;
		IABAndroidManager.purchaseFailedEvent -= purchaseFailedEvent;

		IABAndroidManager.transactionsRestoredEvent -= transactionsRestoredEvent;
		IABAndroidManager.transactionRestoreFailedEvent -= transactionRestoreFailedEvent;
		
		// stop listening for store related events
		IABAndroid.stopBillingService();

		mEnabled = false;
	}


	
	// called every frame; times out a purchase that takes too long
	public void Update()
	{
		// A pending purchase is aborted if the store becomes unusable or after mTimeOutSeconds
		// (10) of real time. Real time is unaffected by Time.timeScale.
		if( mIsPurchasing )
		{
			if( !CanMakePurchases() )
			{
				PurchaseResult( false, true );
			}
			else if( Time.realtimeSinceStartup - mPurchaseTimer > mTimeOutSeconds )
			{
				mPurchaseTimer = 0;
				PurchaseResult( false, true );
			}
		}
	}


	// check if a purchase is in progress
	public 	bool IsPurchasing()
	{
		return mIsPurchasing;
	}


	// check to see if the intent is to make purchases
	public bool CanMakePurchases()
	{
		if( !mEnabled )
		{
			return false;
		}

		if( Application.internetReachability == NetworkReachability.NotReachable )
		{
			Debug.Log( "StoreKit : canMakePayments - no network" );
			return false;
		}

		// Past the enabled and network checks, Android always allows purchases.
		bool canPurchase = false;

		// always return true for android
		canPurchase = true;

		return canPurchase;
	}


	// get the product names
	private string GetProductName( PurchaseManager.GameChunk chunk )
	{
		// Chunks not listed return null, and Purchase then does nothing. Names must match the
		// store's product ids.
		string productName = null;

		switch( chunk )
		{
		case PurchaseManager.GameChunk.eNormalPack:
			productName = "normal_pack";
			break;
		case PurchaseManager.GameChunk.eInfernoPack:
			productName = "infernolevelpack";
			break;
		case PurchaseManager.GameChunk.eMagnetPack:
			productName = "packofmagnets";
			break;
		case PurchaseManager.GameChunk.eForceFieldBreaker:
			productName = "packofforcefieldbreakers";
			break;
		case PurchaseManager.GameChunk.eInvincibility:
			productName = "packofinvincibility";
			break;
		case PurchaseManager.GameChunk.eScrapMultiplier:
			productName = "packofscrapmultiplier";
			break;
		case PurchaseManager.GameChunk.eConsummablesPack:
			productName = "consummablespack";
			break;
		}

		return productName;
	}
	
	// get the product identifiers
	private string GetProductIdentifier( PurchaseManager.GameChunk chunk )
	{
		return GetProductName( chunk );
	}
	
	// handles the outcome of a purchase and grants the chunk on success
	private void PurchaseResult( bool success, bool wasAborted )
	{
		// Results count only while a purchase is awaited. An abort clears mIsPurchasing but leaves
		// mIsWaitingForSuccess set, so a later success still grants the chunk.
		if( mIsWaitingForSuccess )
		{
			if( !wasAborted )
			{
				SetPurchases();
			}
			
			mIsPurchasing = false;
			
			if (success)
			{
				mIsWaitingForSuccess = false;
			}
        
			if( success )
            {
                // Grants the chunk named by the most recent Purchase call.
                Game.Instance().GetPurchasesManager().SetGameChunkPurchased( (int)mCurrentlyPurchasingChunk, true );
            }
		}
	}
	
	// makes a purchase
	public void Purchase( PurchaseManager.GameChunk chunk )
	{
		if( !CanMakePurchases() )
		{
			return;
		}

		mCurrentlyPurchasingChunk = chunk;

		string productIdentifier = GetProductIdentifier( chunk );
		if( productIdentifier != null )
		{
			mIsPurchasing = true;
			mIsWaitingForSuccess = true;
			// Start of the timeout window that Update checks.
			mPurchaseTimer = Time.realtimeSinceStartup;

			Debug.Log( "StoreKit : purchasing product : '" + productIdentifier + "'" );
			IABAndroid.purchaseProduct( productIdentifier );
		}
	}
	
	public void InitializePurchases()
	{
		if( !CanMakePurchases() )
		{
			return;
		}

		RequestAllProducts();
	}
	
	
	public void RequestAllProducts()
	{
		if( !CanMakePurchases() )
		{
			return;
		}
	}
	
	//restore transactions we don't have access to on app launch or when someone
	//has deleted and reinstalled the game
	public void RestorePurchases()
	{
		if( !CanMakePurchases() )
		{
			return;
		}
		
		IABAndroid.restoreTransactions();	
		Debug.Log( "StoreKit : restoring completed transactions..." );
	}


	
	private void SetPurchases()
	{
	}


	//=============================================
	// Event Listeners
	//=============================================
	private void purchaseSucceededEvent( string productId )
	{
		Debug.Log( "StoreKit : purchased product: " + productId );
		PurchaseResult( true, false );
	}
	
	
	private void purchaseCancelledEvent( string error )
	{
		Debug.Log( "StoreKit : purchase cancelled with error: " + error );
		// Cancellation is treated as an abort.
		PurchaseResult( false, true );
	}
	
	
	private void purchaseFailedEvent( string error )
	{
		Debug.Log( "StoreKit : purchase failed with error: " + error );
		// Failure is not an abort, so it is passed on as not aborted.
		PurchaseResult( false, false );
	}
	
	
	
	private void transactionsRestoredEvent()
	{
		Debug.Log( "StoreKit : restoreTransactionsFinished" );
		SetPurchases() ;
	}
	
	
	private void transactionRestoreFailedEvent( string error )
	{
		Debug.Log( "StoreKit : restoreTransactionsFailed: " + error );
	}
}
