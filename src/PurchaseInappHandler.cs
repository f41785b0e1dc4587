using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Buys coin packs from the store; the listeners run only when the store answers paid.
/// </summary>
public class PurchaseInappHandler : MonoBehaviour {
	public static PurchaseInappHandler instance;

	public class IntEvent : UnityEvent<ShopCoinItem, int, int> { }

	void Awake () {
		instance = this;
	}

	public void Purchase(IntEvent onPurchased, ShopCoinItem pack, int id, int ingameamount) {
		if (Billing.Store.Buy("coinpack" + id))
			onPurchased.Invoke(pack, id, ingameamount);
		else
			Debug.Log("Purchase failed: coinpack" + id);
	}
}
