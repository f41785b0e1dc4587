using UnityEngine;


/// <summary>
/// One vehicle tile in the in-game picker. It uses the same purchase types as the level shop, with
/// ad counts stored per vehicle.
/// </summary>
public class VehicleItem : MonoBehaviour {
	IngameUI ingameUI;
	public int id;
	public int price;
	public int purchasetype;
	bool isunlock;
	[SerializeField]
	UILabel
		lbName,
		lbPrice,
		lbVideoAmount;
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
	/// <summary>
	/// The prefix differs from the level one, so vehicle and level ad counts never share a key.
	/// </summary>
	string VideoKey {
		get {
			string key = "vehiclebuy" + id;
			return key;
		}
	}

	public void SetItem(int _id, int _price, int _type, bool _isunlock, IngameUI _ingameUI, int _currentVehicleSaleID, int _currentVehicleSalePercent) {
		
		ingameUI = _ingameUI;
		id = _id;
		price = _price;
		purchasetype = _type;
		isunlock = _isunlock;
		
		// Negative ids are always unlocked, whatever _isunlock says.
		if (_id < 0)
			isunlock = true;
		
		lbName.text = GameData.instance.getVehicleName(_id);
		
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

		SetSprite("v");

		// Sale price example: 333 at 15% gives RoundToInt(333 * 85 * 0.01) = 283.
		if (_id == _currentVehicleSaleID && _currentVehicleSalePercent > 0) {
			saleIcon.SetActive(true);
			lbSale.text = string.Format(_currentVehicleSalePercent + "%");
			price = Mathf.RoundToInt((_price * (100 - _currentVehicleSalePercent)) * 0.01f);
			lbPrice.text = "" + price;
		} else {
			saleIcon.SetActive(false);
		}

		transform.localScale = Vector3.one;
	}


	public void ClickItem() {
		if (isunlock)
			ingameUI.UseVehicle(id, this);
		else {
			if (purchasetype == 0) {
				ingameUI.BuyVehicle(id, price, this.gameObject, lbName.text);
				return;
			}

			// Types other than coins need rewarded ads. The listener counts one watch each time it
			// is invoked.
			UnityEngine.Events.UnityEvent unityEvent = new UnityEngine.Events.UnityEvent();
			unityEvent.AddListener(callsucessvideoadsunlockitem);
			AdManager.instance.ShowAd(unityEvent, "");
			return;
		}
	}

	public void callsucessvideoadsunlockitem() {
		int videowatched = PlayerPrefs.GetInt(VideoKey, 0);

		// Once the increment reaches price, UpdateVideoAmount unlocks the tile.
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
		lbVideoAmount.text = "[E20E08FF]" + videowatched + "[-][FFFFFFFF]/" + price + "[-]";

		if (videowatched >= price) {
			Unlock();
		}
	}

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
