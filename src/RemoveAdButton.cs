using UnityEngine;

public class RemoveAdButton : MonoBehaviour {
	
	void Start () {
        ApplicationController.GetInstance().AdRemovedChangeEvent += OnAdRemovedChanged;
        // Applies the current state once at start; later purchases arrive through the event.
        UpdateButtonState();
	}

    void OnDestroy() {
        ApplicationController.GetInstance().AdRemovedChangeEvent -= OnAdRemovedChanged;
    }

    private void OnAdRemovedChanged(bool state) {
        UpdateButtonState();
    }

    // Callback from UIButton component
    void OnClick() {
        InAppPurchaseController.PurchaseSKU();
    }

    // Shows button if ads is not removed, otherwise removes it from the scene
    private void UpdateButtonState() {
        if (ApplicationController.instance.IsAdRemoved) {
            // Destroying the object runs OnDestroy, which unsubscribes from the event.
            Destroy(gameObject);
        } else {
            gameObject.SetActive(true);
        }
    }
}
