/*
 * Holds inspector-set pairs of UI buttons and product identifiers plus a StoreKit reference; Awake
 * is empty.
 */
using UnityEngine;

public class StoreKitMenuInterface : MonoBehaviour {

    [System.Serializable]
    public class Purchaseable {
        public UIButton button;
        public string productIdentifier;
    }

    public Purchaseable[] items;
    public StoreKit storeKit;

    protected void Awake() {

    }

}
