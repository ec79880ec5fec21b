/*
 * Hides the buttons and shows a working message, starts a store restore in Start, then on the
 * store's restore-finished event shows success or failure text and brings the buttons back. The
 * handler is added in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using Soomla.Store;

/// <summary>
/// Restore screen: restores the player's purchases and shows how it went.
/// </summary>
public class RestoreGameManager : MonoBehaviour
{
    public RestoreGuiController guiController;
    public string restoringText = "Restoring purchases...";
    public string successText = "Purchases restored.";
    public string failureText = "Restore failed.";
    public string failureSecondaryText = "Please check your connection and retry.";

    void OnEnable() {
        // OnEnable runs before Start, so the handler is subscribed before RestoreTransactions
        // begins.
        StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionFinish_Handle;
    }

    void OnDisable() {
        StoreEvents.OnRestoreTransactionsFinished -= OnRestoreTransactionFinish_Handle;
    }

    void Start() {
        guiController.hideButtons();
        guiController.showMessage(restoringText);
        SoomlaStore.RestoreTransactions();
    }

    private void OnRestoreTransactionFinish_Handle(bool success) {
        if (success) {
            guiController.showMessage(successText);
        }
        else {
            guiController.showMessage(failureText, failureSecondaryText);
        }
        // The buttons return whether or not the restore succeeded.
        guiController.showButtons();
    }
}
