/*
 * Keeps one persistent object that wires Unibill's billing events to log output and forwards
 * restore and purchase results to another singleton. Start destroys any later duplicate and stops
 * if the inventory resource is missing. It subscribes every handler before calling
 * Unibiller.Initialise, so callbacks raised during start-up reach them.
 */
using UnityEngine;
using Unibill.Impl;
using System;

[AddComponentMenu("Unibill/UnibillDemo")]
public class UnibillDemo : MonoBehaviour {

    static UnibillDemo instance = null;
    public static UnibillDemo Instance
    {
        get
        {
            return instance;
        }
    }

	// Use this for initialization
	void Start () {
        // The first instance to run Start claims the static slot, and any later copy destroys its
        // whole object at once.
        if (instance) { DestroyImmediate(this.gameObject); return; }
        instance = this;

        DontDestroyOnLoad(this.gameObject);
        // A null result deactivates the object and returns before any handler is subscribed or
        // billing starts.
        if (Resources.Load("unibillInventory.json") == null)
        {
            Debug.LogError("You must define your purchasable inventory within the inventory editor!");
            gameObject.SetActive(false);
            return;
        }
        Unibiller.onBillerReady += onBillerReady;
        Unibiller.onTransactionsRestored += onTransactionsRestored;
        Unibiller.onPurchaseCancelled += onCancelled;
        Unibiller.onPurchaseFailed+= onFailed;
        Unibiller.onPurchaseCompleteEvent += onPurchased;
        Unibiller.onPurchaseDeferred += onDeferred;
        Unibiller.onDownloadProgressedEvent += (arg1, arg2) => Debug.Log(arg1 + " " + arg2);
        Unibiller.onDownloadFailedEvent += (arg1, arg2) => Debug.LogError(arg2);
        // After a download, logs each file in the download folder and prints the contents of those
        // ending in txt that are under 10000 bytes.
        Unibiller.onDownloadCompletedEventString += (obj, dir) =>
        {
            Debug.Log("Completed download: " + obj);
            var downloadDirectory = new System.IO.DirectoryInfo(dir);
            foreach (var file in downloadDirectory.GetFiles())
            {
                Debug.Log(file.Name);
                if (file.Name.EndsWith("txt") && file.Length < 10000)
                {
                    Debug.Log(Util.ReadAllText(file.FullName));
                }
            }
        };

        
		Unibiller.Initialise();
	}

    private void onBillerReady(UnibillState state)
    {
        Debug.Log("onBillerReady:" + state);
    }

    
    private void onTransactionsRestored (bool success)
	{
		Debug.Log("Transactions restored.");
        ZallalinSDK.Instance().onTransactionsRestoredEvent(success);
	}

	private void onPurchased(PurchaseEvent e)
	{
        ZallalinSDK.Instance().OnBuy();

        Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
        Debug.Log ("Receipt: " + e.Receipt);
        Debug.Log (string.Format("{0} has now been purchased {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount (e.PurchasedItem)));
    }

	private void onCancelled(PurchasableItem item)
	{
        Debug.Log("Purchase cancelled: " + item.Id);
    }

    private void onDeferred (PurchasableItem item) {
        Debug.Log("Purchase deferred blud: " + item.Id);
    }
	
	private void onFailed(PurchasableItem item)
	{
        Debug.Log("Purchase failed: " + item.Id);
    }
}
