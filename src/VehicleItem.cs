/*
 * Shows one vehicle in the shop, driven by IngameUI. SetItem draws the name, the price, the lock
 * icons, the sprite and the sale badge. ClickItem equips the vehicle or buys it through IngameUI's
 * confirm panel, and for other purchase types it plays a rewarded ad whose event calls
 * callsucessvideoadsunlockitem. Ownership is held in using_, and vehicle 0 always counts as owned.
 * SetItem must run before any tap.
 */
using UnityEngine;

public partial class VehicleItem : MonoBehaviour
{
    private IngameUI ingameUI;
    public int id;
    /// <summary>
    /// After SetItem this holds the discounted price whenever the sale applies, and BuyVehicle
    /// receives this value.
    /// </summary>
    private int price;
    private int purchasetype;
    private bool using_;
    [SerializeField]
    private UILabel itemsVehicleName;
    [SerializeField]
    private UILabel itemVehiclePrice;
    [SerializeField]
    private UILabel itemVehicleWatch;

    public GameObject locker;

    public GameObject locker2;

    public UISprite sprItem;

    public GameObject isUsing;

    public GameObject saleIcon;
    
    public UILabel lbSale;

    /// <summary>
    /// This is the PlayerPrefs key for the watched count. Example: id 4 gives "vehiclebuy4".
    /// </summary>
    private string PLAYERPREFSNAME
    {
        get
        {
            return "vehiclebuy" + id;
        }
    }

    /// <summary>
    /// Call this once, right after instantiating the entry. Unlike CharacterItem, the owned
    /// override applies to id 0, and the price prefixes and the sprite prefix come from GameData.
    /// </summary>
    public void SetItem(int _id, int _price, int _purchasetype, bool _using, IngameUI iui, int saleId, int salePercent)
    {
        ingameUI = iui;
        id = _id;
        price = _price;
        purchasetype = _purchasetype;
        using_ = _using;

        if (_id == 0)
        {
            using_ = true;
        }

        itemsVehicleName.text = GameData.Instance.getVehicleName(_id);

        switch (_purchasetype)
        {
            case 0:
                itemVehiclePrice.text = string.Empty + _price;
                locker.SetActive(!using_);
                locker2.SetActive(false);
                break;
            case 1:
                itemVehiclePrice.text = GameData.Instance.const_language_vid + _price;
                locker.SetActive(false);
                locker2.SetActive(!using_);
                // This runs before the sale check below, so here the stored count is compared with
                // the undiscounted price.
                UpdateVideoAmount();
                break;
            case 2:
                itemVehiclePrice.text = GameData.Instance.const_language_dolar + _price;
                locker.SetActive(!using_);
                locker2.SetActive(false);
                break;
        }

        SetSprite(GameData.Instance.vehicleSpritePrefix);

        transform.localScale = Vector3.one;
        // The discount needs the sale id to match and the percent to be above 0.
        // Example: 100 with 20 gives 80.
        if (_id == saleId && salePercent > 0)
        {
            saleIcon.SetActive(true);
            lbSale.text = salePercent + "%";
            price = Mathf.RoundToInt(price * (100 - salePercent) * 0.01f);
            itemVehiclePrice.text = string.Empty + price;
        }
        else
        {
            saleIcon.SetActive(false);
        }
    }

    /// <summary>
    /// Owned entries go to UseVehicle, and coin entries go to BuyVehicle with the price after any
    /// discount. Every other type builds a new UnityEvent with one listener on each tap and hands
    /// it to the ad call.
    /// </summary>
    public void ClickItem()
    {
        if (using_)          //Da mua
        {
            ingameUI.UseVehicle(id,this);
        }
        else                // Chua mua
        {
            if (purchasetype == 0)
            {
                ingameUI.BuyVehicle(id, price, this.gameObject, itemsVehicleName.text);
            }
            else
            {
                // Types other than coins go through a rewarded ad, as in ShopLevelItem.
                UnityEngine.Events.UnityEvent unityEvent = new UnityEngine.Events.UnityEvent();
                unityEvent.AddListener(callsucessvideoadsunlockitem);
                ShowAdmob.Instance.ShowAd(unityEvent);
            }
        }
    }

    /// <summary>
    /// Shows the stored count over the price with NGUI color tags, and unlocks the entry once the
    /// count reaches the price.
    /// </summary>
    private void UpdateVideoAmount()
    {
        itemVehicleWatch.color = Color.white;
        int currentVideoWatch = PlayerPrefs.GetInt(PLAYERPREFSNAME, 0);
        itemVehicleWatch.text = "[E20E08FF]" + currentVideoWatch + "[-][FFFFFFFF]/" + price + "[-]";
        if (currentVideoWatch >= price)
        {
            Unlock();
        }
    }

    /// <summary>
    /// Public so that code outside this entry can mark it owned. It changes only this entry's flag
    /// and colors.
    /// </summary>
    public void Unlock()
    {
        using_ = true;
        locker.SetActive(false);
        locker2.SetActive(false);
        itemsVehicleName.color = new Color32(68, 102, 152, 255);
        itemVehiclePrice.color = new Color32(68, 102, 152, 255);
    }

    /// <summary>
    /// The sprite name is the prefix plus the id, and the scale is set to 0.9 after
    /// MakePixelPerfect. Owned entries get the same colors that Unlock sets.
    /// </summary>
    private void SetSprite(string linkSkin)
    {
        this.sprItem.spriteName = linkSkin + id;
        this.sprItem.MakePixelPerfect();
        this.sprItem.transform.localScale = Vector3.one * 0.9f;

        if (using_)
        {
            itemsVehicleName.color = new Color32(68, 102, 152, 255);
            itemVehiclePrice.color = new Color32(68, 102, 152, 255);
        }
        else
        {
            itemsVehicleName.color = Color.white;
            itemVehiclePrice.color = new Color32(255, 223, 10, 255);
        }
    }
}
