using UnityEngine;
using Soomla.Store;

//used to buy specific items, relaed to the BuyPanel gui object.
public class PurchaseGameManager : MonoBehaviour
{
	public PurchaseGuiController guiController;
	
	public static string levelPack1Id = "level.pack.1.id";
	public static string levelPack1ProductId = "level.pack.1.prod_id";

	public static bool overrideBought;
	public static bool overrideBoughtValue;
	
	public bool debugMode;  // bool to have all the relevant debug data (if needed) for purchase related actions.
	
	// Use this for initialization
	void Start () {
		// Undoes a timeScale of 0 left by another screen, so the store screen's coroutines run.
		Time.timeScale = 1; //make sure that the costs are dependable

		guiController.updateButtons();
		// StopIabServiceInBg in OnDestroy stops this service again when the screen is left.
		SoomlaStore.StartIabServiceInBg(); //fixes the quit bug.
		Analytics.TrackBuyLevelEnter();
	}
	
	//to cover up situations in which the user buys the the same item and the good not found exceptions.
	public void buyItem(string itemId) {
		if(!isItemBought(itemId)) {
			try {
				StoreInventory.BuyItem(itemId);
			}
			catch(VirtualItemNotFoundException) {
				throw new SyraniaException("Can't find virtual item with id: " + itemId);
			}
		}else if(debugMode) {
			Debug.Log("tring to buy " + itemId + " when you already own it?");
		}
	}
	
	public static bool isItemBought(string itemId) {
		// Stays -1 only when the lookup throws, and that path rethrows, so it is never returned.
		int itemBalance = -1;
		try {
			itemBalance = StoreInventory.GetItemBalance(itemId);
		}
		catch(VirtualItemNotFoundException) {
			throw new SyraniaException("Can't find virtual item with id: " + itemId);
		}
		
		return itemBalance > 0;
	}
	
	public static bool isLevelPack1Bought() {
		// Throws before the store is initialised; once it is, the debug override wins over the
		// real balance.
		if(SoomlaStore.Initialized) {
			if(overrideBought) {
				return overrideBoughtValue;
			}
			return isItemBought(levelPack1Id);
		}
		throw new SyraniaException("Soomla store not initialized when checking to see if level pack 1 is bought?");
	}

	void OnDestroy() {
		SoomlaStore.StopIabServiceInBg();
	}
}
