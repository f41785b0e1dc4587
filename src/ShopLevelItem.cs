/*
 * Drives one level tile in the shop. SetItem fills the tile from the level's price, purchase type,
 * unlock state and any sale. ClickItem opens an unlocked level, or starts its purchase through
 * MenuUI or a rewarded ad. Ad unlocks count watched ads per level in PlayerPrefs and unlock the
 * tile when the count reaches the price.
 */
using UnityEngine;

public class ShopLevelItem : MonoBehaviour {
	MenuUI menuUI;
	public int id;
	public int price;
	public int purchasetype;
	bool isunlock;
	[SerializeField]
	UILabel
		lbName,
		lbPrice;
	public GameObject
		locker;
	public GameObject locker2;
	public UISprite
		sprItem;
	public GameObject
		isUsing;
	public GameObject
		saleIcon;
	public UILabel
		lbSale;
	public UILabel lbVideoAmount;

	/// <summary>
	/// This PlayerPrefs key holds the watched-ad count for this level, so the count carries across
	/// sessions.
	/// </summary>
	string VideoKey {
		get {
			return "mapbuy" + id;
		}
	}

	public void SetItem(int _id, int _price, int _type, bool _isunlock, MenuUI _menuUi, int _currentsaleitemlevel, int _currentsalepercent) {
		menuUI = _menuUi;
		id = _id;
		price = _price;
		purchasetype = _type;
		isunlock = _isunlock;

		lbName.text = GameData.Instance.getLevelName(_id);

		// Type 0 is priced in coins, 1 in watched ads and 2 in dollars. Only type 1 uses the
		// second locker and shows the ad counter.
		switch (_type) {
			case 0:
				lbPrice.text = "" + _price;
				locker.SetActive(!isunlock);
				locker2.SetActive(false);
				break;
			case 1:
				lbPrice.text = "Video: " + _price;
				locker.SetActive(false);
				locker2.SetActive(!isunlock);
				UpdateVideoAmount();
				break;
			case 2:
				lbPrice.text = "Dollar: " + _price;
				locker.SetActive(!isunlock);
				locker2.SetActive(false);
				break;
			default:
				break;
		}

		transform.localScale = Vector3.one;
		// SetSprite colours the labels from isunlock, so it must run after the switch, where an ad
		// count may already have unlocked the tile.
		SetSprite("level");

		if (_id == _currentsaleitemlevel && _currentsalepercent > 0) {
			saleIcon.SetActive(true);
			lbSale.text = _currentsalepercent + "%";
			// For example, a price of 500 at 20% gives round(500 * 80 * 0.01) = 400.
			price = Mathf.RoundToInt((_price * (100 - _currentsalepercent)) * 0.01f);
			// Only the number changes, so a "Video: " or "Dollar: " label keeps its prefix.
			lbPrice.text = lbPrice.text.Replace("" + _price, "" + price);
			// Runs again so the counter and the unlock check use the sale price.
			if (_type == 1)
				UpdateVideoAmount();
		} else {
			saleIcon.SetActive(false);
		}
	}

	public void ClickItem() {
		if (isunlock)
			menuUI.OpenLevel(id, this);
		else {
			// Coin levels go to MenuUI. Any other locked type is paid for with a rewarded ad.
			if (purchasetype == 0) {
				menuUI.BuyLevel(id, price, this.gameObject, lbName.text);
				return;
			}

			UnityEngine.Events.UnityEvent unityEvent = new UnityEngine.Events.UnityEvent();
			unityEvent.AddListener(callsucessvideoadsunlockitem);
			ShowAdmob.Instance.ShowAd(unityEvent);
			return;
		}
	}

	public void callsucessvideoadsunlockitem() {
		// If the count already meets the price, a watch unlocks at once. Otherwise the watch is
		// counted, and UpdateVideoAmount unlocks when the new count reaches the price; with a
		// price of 3, the third watch unlocks.
		int videowatched = PlayerPrefs.GetInt(VideoKey, 0);

		if (videowatched >= price) {
			Unlock();
		} else {
			videowatched++;
			PlayerPrefs.SetInt(VideoKey, videowatched);
			UpdateVideoAmount();
		}
	}

	void UpdateVideoAmount() {
		lbVideoAmount.color = Color.white;
		int videowatched = PlayerPrefs.GetInt(VideoKey, 0);
		// NGUI colour tags show the watched count and the price in different colours, as in 2/3.
		lbVideoAmount.text = "[E20E08FF]" + videowatched + "[-][FFFFFFFF]/" + price + "[-]";

		if (PlayerPrefs.GetInt(VideoKey) >= price) {
			Unlock();
		}
	}

	/// <summary>
	/// This changes only this tile's state and colours; nothing here saves the unlock.
	/// </summary>
	public void Unlock() {
		isunlock = true;
		locker.SetActive(false);
		locker2.SetActive(false);
		lbName.color = new Color32(68, 102, 152, 255);
		lbPrice.color = new Color32(68, 102, 152, 255);
	}

	void SetSprite(string type) {
		sprItem.spriteName = type + id;
		sprItem.MakePixelPerfect();
		// Scaling comes after MakePixelPerfect, so the sprite sits at 90% of its native size.
		sprItem.transform.localScale = Vector3.one * 0.9f;
		if (isunlock) {
			lbName.color = new Color32(68, 102, 152, 255);
			lbPrice.color = new Color32(68, 102, 152, 255);
		} else {
			lbName.color = Color.white;
			lbPrice.color = new Color32(255, 223, 10, 255);
		}
	}
}
