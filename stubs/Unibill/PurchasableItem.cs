// Stand-in for the billing plug-in's PurchasableItem, PurchaseEvent and UnibillState.
namespace Unibill
{
	/// <summary>
	/// Holds only an id, a name and two internal fields, unlike Unibill's richer item.
	/// </summary>
	public class PurchasableItem
	{
		public string Id { get; set; }
		public string name { get; set; }

		internal decimal currencyAmount;
		internal int purchaseCount;
	}

	public class PurchaseEvent
	{
		internal PurchaseEvent(PurchasableItem purchasedItem, string receipt)
		{
			PurchasedItem = purchasedItem;
			Receipt = receipt;
		}

		public PurchasableItem PurchasedItem { get; private set; }
		public string Receipt { get; private set; }
	}

	public enum UnibillState
	{
		SUCCESS,
		CRITICAL_ERROR
	}
}
