// Stand-in for the billing plug-in's Unibiller: reads the inventory resource and answers every purchase unpaid unless a test completes the next one.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

#pragma warning disable 67, 414 // restore, cancel, defer and download events are attached to but never raised here

namespace Unibill
{
	public static class Unibiller
	{
		public static event Action<UnibillState> onBillerReady;
		public static event Action<bool> onTransactionsRestored;
		public static event Action<PurchasableItem> onPurchaseCancelled;
		public static event Action<PurchasableItem> onPurchaseFailed;
		public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
		public static event Action<PurchasableItem> onPurchaseDeferred;
		public static event Action<PurchasableItem, int> onDownloadProgressedEvent;
		public static event Action<PurchasableItem, string> onDownloadFailedEvent;
		public static event Action<PurchasableItem, string> onDownloadCompletedEventString;

		private static List<PurchasableItem> items = new List<PurchasableItem>();
		private static bool completeNextPurchase;

		static Unibiller()
		{
			// Engine.Reset empties the items, clears the pending-purchase flag and detaches every
			// handler; the real Unibiller has no such hook, so its static state lasts as long as
			// the process.
			Engine.Resetting += () =>
			{
				items = new List<PurchasableItem>();
				completeNextPurchase = false;
				onBillerReady = null;
				onTransactionsRestored = null;
				onPurchaseCancelled = null;
				onPurchaseFailed = null;
				onPurchaseCompleteEvent = null;
				onPurchaseDeferred = null;
				onDownloadProgressedEvent = null;
				onDownloadFailedEvent = null;
				onDownloadCompletedEventString = null;
			};
		}

		public static PurchasableItem[] AllPurchasableItems
		{
			get { return items.ToArray(); }
		}

		// The script passes null; nothing else is read from the argument.
		public static void Initialise(object configuration)
		{
			items = new List<PurchasableItem>();
			TextAsset inventory = Resources.Load("unibillInventory.json") as TextAsset;
			if (inventory == null)
			{
				Debug.Log("Billing: no inventory resource");
				RaiseBillerReady(UnibillState.CRITICAL_ERROR);
				return;
			}

			using (JsonDocument document = JsonDocument.Parse(inventory.text))
			{
				foreach (JsonElement entry in document.RootElement.EnumerateArray())
				{
					PurchasableItem item = new PurchasableItem();
					item.Id = entry.GetProperty("id").GetString();
					item.name = entry.GetProperty("name").GetString();
					JsonElement amount;
					if (entry.TryGetProperty("currencyAmount", out amount))
					{
						item.currencyAmount = amount.GetDecimal();
					}
					items.Add(item);
				}
			}
			RaiseBillerReady(UnibillState.SUCCESS);
		}

		// Test-only: the next initiatePurchase completes as paid; every other purchase answers unpaid.
		public static void CompleteNextPurchase()
		{
			completeNextPurchase = true;
		}

		public static void initiatePurchase(PurchasableItem item, string developerPayload)
		{
			if (!completeNextPurchase)
			{
				Debug.Log("Billing: purchase of " + item.Id + " not paid");
				if (onPurchaseFailed != null)
				{
					onPurchaseFailed(item);
				}
				return;
			}

			completeNextPurchase = false;
			item.purchaseCount++;
			Debug.Log("Billing: purchase of " + item.Id + " completed");
			if (onPurchaseCompleteEvent != null)
			{
				// Unlike Unibill, whose receipt comes from the store, the receipt here is built
				// locally and numbered by the item's purchase count, so a second completed
				// purchase of an item ends in #2.
				onPurchaseCompleteEvent(new PurchaseEvent(item, "local receipt: " + item.Id + " #" + item.purchaseCount));
			}
		}

		public static decimal GetItemCurrencyAmount(string id)
		{
			foreach (PurchasableItem item in items)
			{
				if (item.Id == id)
				{
					return item.currencyAmount;
				}
			}
			return 0m;
		}

		public static int GetPurchaseCount(PurchasableItem item)
		{
			return item.purchaseCount;
		}

		private static void RaiseBillerReady(UnibillState state)
		{
			if (onBillerReady != null)
			{
				onBillerReady(state);
			}
		}
	}
}
