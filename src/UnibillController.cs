/*
 * Wraps Unibill purchasing behind one lazily created instance. Initialize checks that the
 * inventory resource exists, subscribes the purchase and download handlers, and then starts the
 * biller; OnInitializeComplete is raised either at once, when the inventory is missing, or later
 * from onBillerReady. GetItemId maps the store ids "item_1" to "item_4" onto ItemId, and GetItem
 * reverses that by scanning all purchasable items. BuyItem starts a purchase, and onPurchased maps
 * the bought item back and raises OnBuyComplete; cancel, defer and failure only log.
 */
using UnityEngine;
using System;
using System.IO;
using Unibill;
using Unibill.Impl;

public class UnibillController
{
	public event Action OnInitializeComplete;
	/// <summary>
	/// Receives ItemId.None when the purchased id is not one of the four known strings.
	/// </summary>
	public event Action<UnibillController.ItemId> OnBuyComplete;

	private static UnibillController _instance;
	private bool isInitialized = false;

	public static UnibillController Instance
	{
		get { return _instance ?? (_instance = new UnibillController()); }
	}

	/// <summary>
	/// None stands for any unmapped store id; values 1 to 4 pair with "item_1" to "item_4" in
	/// GetItemId.
	/// </summary>
	public enum ItemId
	{
		None = 0,
		Item1 = 1,
		Item2 = 2,
		Item3 = 3,
		Item4 = 4
	}

	public void Initialize(bool isTesting)
	{
		if (isInitialized)
		{
			return;
		}

		isInitialized = true;

		// Raising completion here lets waiting callers continue, but no handlers are subscribed
		// and Unibiller is never initialised.
		if (Resources.Load("unibillInventory.json") == null) {
			Debug.LogError("You must define your purchasable inventory within the inventory editor!");
			if (OnInitializeComplete != null)
			{
				OnInitializeComplete();
			}
			return;
		}
		
		// The isInitialized guard makes these subscriptions happen once, so handlers never fire
		// twice.
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseCancelled += onCancelled;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		Unibiller.onPurchaseDeferred += onDeferred;
		
		Unibiller.onDownloadProgressedEvent += (PurchasableItem item, int progress) => {
			Debug.Log(item.name + " " + progress);
		};
		
		Unibiller.onDownloadFailedEvent += (PurchasableItem arg1, string arg2) => {
			Debug.LogError(arg2);
		};
		
		Unibiller.onDownloadCompletedEventString += (PurchasableItem obj, string dir) => {
			Debug.Log("Completed download: " + obj.name);
			
			foreach (FileInfo fileInfo in new DirectoryInfo(dir).GetFiles()) 
			{
				Debug.Log(fileInfo.Name);

				// Prints contents only for names ending in "txt" and under 10,000 bytes; for
				// example, a 12,000-byte notes.txt is listed by name only.
				if(fileInfo.Name.EndsWith("txt") && fileInfo.Length < 10 * 1000)
				{
					Debug.Log(Util.ReadAllText(fileInfo.FullName));
				}
			}
			
		};
		
		Unibiller.Initialise(null);
	}
	
	public void BuyItem(UnibillController.ItemId itemId)
	{
		PurchasableItem item = GetItem(itemId);

		// Stops any request whose found item does not map to a known id, including ItemId.None and
		// the empty fallback from GetItem.
		if (GetItemId(item.Id) == ItemId.None)
		{
			return;
		}

		Unibiller.initiatePurchase(item, string.Empty);
	}

	private ItemId GetItemId(string itemName)
	{
		ItemId itemId = ItemId.None;

		switch (itemName)
		{
			case "item_1":
				itemId = ItemId.Item1;
				break;
			case "item_2":
				itemId = ItemId.Item2;
				break;
			case "item_3":
				itemId = ItemId.Item3;
				break;
			case "item_4":
				itemId = ItemId.Item4;
				break;
		}

		return itemId;
	}
	
	public PurchasableItem GetItem(ItemId itemId)
	{
		// Any exception while reading or enumerating the items is swallowed, and the empty
		// fallback is returned.
		try
		{
			var allPurchasableItems = Unibiller.AllPurchasableItems;
			foreach (PurchasableItem purchasableItem in allPurchasableItems)
			{
				// The first match wins; asking for ItemId.None matches the first item whose id is
				// not one of the four.
				if (GetItemId(purchasableItem.Id) == itemId)
				{
					return purchasableItem;
				}
			}
		}
		catch (Exception)
		{
			
		}
		
		// Returns a new empty item rather than null, so callers can read .Id without a null check.
		return new PurchasableItem();
	}

	public decimal GetItemAmount(ItemId itemId)
	{
		PurchasableItem item = GetItem(itemId);
		// When no item matches, this asks for the amount of the fallback item's Id.
		return Unibiller.GetItemCurrencyAmount(item.Id);
	}

	private void onBillerReady(UnibillState state)
	{
		// The state is only logged; completion is raised whatever its value.
		Debug.Log("onBillerReady:" + state);
		
		if (OnInitializeComplete != null)
		{
			OnInitializeComplete();
		}
	}
	
	private void onTransactionsRestored(bool success)
	{
		Debug.Log("Transactions restored.");
	}

	private void onPurchased(PurchaseEvent e)
	{
		Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
		Debug.Log("Receipt: " + e.Receipt);
		Debug.Log(string.Format("{0} has now been purchased {1} times.",e.PurchasedItem.name,Unibiller.GetPurchaseCount(e.PurchasedItem)));

		var itemId = GetItemId(e.PurchasedItem.Id);

		if (OnBuyComplete != null)
		{
			OnBuyComplete(itemId);
		}
	}
	
	/// <summary>
	/// Cancel, defer and failure only log, so OnBuyComplete subscribers get no signal for them.
	/// </summary>
	private void onCancelled(PurchasableItem item) // purchase cancelled...
	{
		Debug.Log("Purchase cancelled: " + item.Id);
	}

	private void onDeferred(PurchasableItem item) // purchase deferred...
	{
		Debug.Log("Purchase deferred blud: " + item.Id);
	}
	
	private void onFailed(PurchasableItem item) // purchase failed...
	{
		Debug.Log("Purchase failed: " + item.Id);
	}
}
