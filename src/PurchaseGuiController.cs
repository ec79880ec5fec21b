/*
 * Keeps the level-pack buy button in step with the store and returns to the main menu after a
 * purchase. updateButtons waits a frame and then disables the button when the pack's balance is
 * positive. The balance handler, subscribed only while enabled, reruns that check for the level
 * pack and loads the main menu one second after a positive balance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using Soomla.Store;

//for reacting to in app purchase callbacks
public class PurchaseGuiController : MonoBehaviour {

	public Button levelPackButton;
	
	public PurchaseGameManager gameManager;
	public string mainMenuName = "B-MainMenu";
	
	void OnEnable() {
		StoreEvents.OnGoodBalanceChanged += OnGoodBalanceChange_Handle;
	}
	
	void OnDisable() {
		StoreEvents.OnGoodBalanceChanged -= OnGoodBalanceChange_Handle;
	}
	
	//used when the in app purchase panel makes a purchase.
	public void updateButtons() {
		StartCoroutine(UpdateButtonInFrames(levelPackButton,PurchaseGameManager.levelPack1Id, 1));
	}
	
	private void OnGoodBalanceChange_Handle(VirtualGood item, int balance, int amountAdded) {
		if(item.ItemId == PurchaseGameManager.levelPack1Id){
			updateButtons();

			if(balance > 0){
				// Invoke looks up OnClickExit by name, so renaming that method silently drops this
				// delayed exit.
				Invoke("OnClickExit", 1);
			}
		}
	}

	private IEnumerator UpdateButtonInFrames(Button button, string itemId, int frames) {
		int i = 0;
		while(i < frames){ yield return 0; i++; }

		if(PurchaseGameManager.isItemBought(itemId)) {
			button.interactable = false;
		}
		else {
			button.interactable = true;
		}
	}
	
	public void OnClickBuyLevels() {
		gameManager.buyItem(PurchaseGameManager.levelPack1Id);
	}
	
	public void OnClickExit() {
		Application.LoadLevel(mainMenuName);
	}
	
}
