/*
 * Sets up the store when the scene starts and freezes game time while a transaction restore runs.
 * Start initializes the store once, restores transactions when not on iPhone and not restored yet,
 * and copies the inspector override pair into PurchaseGameManager's statics only when
 * overrideBought is ticked.
 */
using UnityEngine;
using Soomla;
using Soomla.Store;

public class InitializeIAP : MonoBehaviour {

	public bool overrideBought;
	public bool overrideBoughtValue;
	
	void OnEnable() {
		StoreEvents.OnRestoreTransactionsStarted += OnRestoreTransactionStart_Handle;
		StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionFinish_Handle;
	}
	
	void OnDisable() {
		StoreEvents.OnRestoreTransactionsStarted -= OnRestoreTransactionStart_Handle;
		StoreEvents.OnRestoreTransactionsFinished -= OnRestoreTransactionFinish_Handle;
	}

	// Use this for initialization
	void Start () {
		if(!SoomlaStore.Initialized){
			SoomlaStore.Initialize(new LevelBuy_StoreAsset());
		}

		if(!SoomlaStore.TransactionsAlreadyRestored() && Application.platform != RuntimePlatform.IPhonePlayer){
			SoomlaStore.RestoreTransactions();
		}

		if(overrideBought){
			PurchaseGameManager.overrideBought = overrideBought;
			PurchaseGameManager.overrideBoughtValue = overrideBoughtValue;
		}
	}

	private void OnRestoreTransactionStart_Handle() {
		// Time stays at scale 0 until the finish handler puts it back to 1, whether or not the
		// restore succeeded.
		Time.timeScale = 0;
	}
	
	private void OnRestoreTransactionFinish_Handle(bool success) {
		Time.timeScale = 1;
	}
}
