/*
 * One coin pack button in the coin shop. SetItem shows its price and amount and the sale icon
 * while its id has no first purchase yet. CallPurchase hands the pack to ShopCoinUI.PurchaseCoin,
 * which doubles the coins on that first purchase.
 */
using UnityEngine;

public class ShopCoinItem : MonoBehaviour {
    /// <summary>
    /// Set in the inspector, not by SetItem; it keys the first-purchase list.
    /// </summary>
    public int id;
	public UILabel lbPrice,lbAmount;
	public float price;
	public int amount;
	ShopCoinUI shopUi;
	public GameObject saleIcon;

	public void SetItem(float _price,int _amount,ShopCoinUI _shopUI) {
		price = _price;
		amount = _amount;
		lbPrice.text = _price+"$";
		lbAmount.text = "+"+_amount;
		shopUi = _shopUI;
		if (!GameData.Instance.buycoinforthefirsttime.Contains(id))
			saleIcon.SetActive(true);
		else
			saleIcon.SetActive(false);
    }

	public void CallPurchase() {
		shopUi.PurchaseCoin(this, id,amount,price);
	}
}
