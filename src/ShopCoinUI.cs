using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

public class ShopCoinUI : GameUI {
	[SerializeField]
	UILabel lbCoin;
	int currentCoinOnUi;

	int step_ChangeCoin;
	public ShopCoinItem[] packs;
	private float changeVisualTime = 0.2f;
	// Use this for initialization
	void Start () {
		GameData.Instance.OnChangeCoin += OnChangeCoin;
		OnChangeCoin(GameData.Instance.Coin);
		RebindPack();
	}
	
	// Update is called once per frame
	void Update () {
		if (currentCoinOnUi != GameData.Instance.Coin) {
			// Lerp clamps t to 0..1, so the label moves a fraction of the gap each frame. Going
			// from 0 to 100 with step 500 at 0.016 s gives t = 0.08 and a label of 8. A move of
			// under one coin still moves it one, so the label always reaches the coins.
			float t = Mathf.Abs((step_ChangeCoin*Time.deltaTime) / (GameData.Instance.Coin - currentCoinOnUi));
			int c = (int)Mathf.Lerp(currentCoinOnUi, GameData.Instance.Coin, t);
			if (c == currentCoinOnUi) c += (int)Mathf.Sign(GameData.Instance.Coin - currentCoinOnUi);
			ShowCoinLabel(c);
		}
	}

	public new void Show() {
		base.Show();
	}

	public void RebindPack() {
		for (int i = 0; i < packs.Length; i++) {
			// itemsCoin must have at least packs.Length entries, matched by index.
			JSONNode node = GameData.Instance.itemsCoin[i];
			int amount = node["ingameamount"].AsInt;
			float price = node["price"].AsFloat;
			packs[i].SetItem(price, amount, this);
		}
	}

	public void BindPackFromAPI(JSONArray packlist) {
		for (int i = 0; i < packs.Length; i++) {
			JSONNode node = packlist[i];
			int amount = node["ingameamount"].AsInt;
			float price = node["price"].AsFloat;
			packs[i].SetItem(price, amount, this);
		}
	}

	void ShowCoinLabel(int amount) {
		lbCoin.text = string.Empty+amount;
		currentCoinOnUi = amount;
	}

	void OnChangeCoin(int amount) {
		// A zero difference gives step 1, since Mathf.Sign(0) is 1, so step is never zero.
		step_ChangeCoin = (amount - currentCoinOnUi)*5;
		if (Mathf.Abs(step_ChangeCoin) < 1) {
			step_ChangeCoin = (int)Mathf.Sign(step_ChangeCoin);
		}
		lbCoin.GetComponent<TweenScale>().ResetToBeginning();
		lbCoin.GetComponent<TweenScale>().PlayForward();
	}
	
	public void PurchaseCoin(ShopCoinItem triggerpack, int id, int ingameamount,float price) {
		PurchaseInappHandler.IntEvent itemPurchased = new PurchaseInappHandler.IntEvent();
		itemPurchased.AddListener(callinitpurchase);
		PurchaseInappHandler.instance.Purchase(itemPurchased, triggerpack,id, ingameamount);
	}

	public void callinitpurchase(ShopCoinItem triggerpack, int id, int ingameamount) {
		// The first purchase of a pack id pays double, so 1000 becomes 2000. The id is then
		// recorded and the list is assigned back through the property.
		if (!GameData.Instance.buycoinforthefirsttime.Contains(id)) {
			ingameamount = ingameamount * 2;
			List<int> lis = GameData.Instance.buycoinforthefirsttime;
			lis.Add(id);
			GameData.Instance.buycoinforthefirsttime = lis;
			triggerpack.saleIcon.SetActive(false);
		}
		GameData.Instance.Coin += ingameamount;
		GameData.Instance.AddDailyGoal(DAILYGOAL.BUYCOIN, 1);
	}

	public void playTween() {
		lbCoin.GetComponent<TweenScale>().ResetToBeginning();
		lbCoin.GetComponent<TweenScale>().PlayForward();
	}
}
