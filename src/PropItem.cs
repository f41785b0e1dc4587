/*
 * Fills one prop shop row from its id, price and purchase type, and takes its name from
 * GameData.ListProp. Taps are routed by state: usable items go to IngameUI.UseProp and coin items
 * to IngameUI.BuyProp. Other types count views in PlayerPrefs until the count reaches the price
 * and Unlock opens the row. SetItem must run before ClickItem, since it supplies the IngameUI
 * reference and fills the labels.
 */
using UnityEngine;

/// <summary>
/// One shop entry for a prop. Video unlock progress is saved in PlayerPrefs under "propbuy"
/// plus the id.
/// </summary>
public class PropItem : MonoBehaviour {
    private IngameUI ingameUI;
    public int id;
    public int price;
    public int purchasetype;
    private bool using_;
    [SerializeField]
    private UILabel itemsPropName;
    [SerializeField]
    private UILabel itemPropPrice;
    [SerializeField]
    private UILabel itemPropWatch;

    public GameObject locker;

    public GameObject locker2;

    public UISprite sprItem;

    public GameObject isUsing;

    /// <summary>
    /// For example, id 3 gives "propbuy3"; rows with the same id share one count.
    /// </summary>
    private string PLAYERPREFSNAME
    {
        get { return "propbuy" + id; }
    }

    public void SetItem(int _id, int _price, int _purchasetype, bool _using, IngameUI iui)
    {
        ingameUI = iui;
        id = _id;
        price = _price;
        purchasetype = _purchasetype;
        // Id -1 is "None" (an empty obstacle) and is always usable.
        using_ = _using || _id == -1;

        itemsPropName.text = "None";
        // The scan has no break, so with duplicate ids the last match names the row; no match
        // leaves "None".
        foreach (var item in GameData.Instance.ListProp)
        {
            if (item["id"].AsInt == _id)
                itemsPropName.text = item["name"];
        }

        switch (_purchasetype)
        {
            case 0:
                itemPropPrice.text = string.Empty + _price;
                // locker covers coin and dollar rows and locker2 covers video rows; each shows
                // only while the item is not usable.
                locker.SetActive(!using_);
                locker2.SetActive(false);
                break;
            case 1:
                itemPropPrice.text = GameData.Instance.const_language_vid + _price;
                locker.SetActive(false);
                locker2.SetActive(!using_);
                // Calls Unlock at once if the saved count already reaches the price.
                UpdateVideoAmount();
                break;
            case 2:
                itemPropPrice.text = GameData.Instance.const_language_dolar + _price;
                locker.SetActive(!using_);
                locker2.SetActive(false);
                break;
        }

        sprItem.spriteName = "prop" + id;
        sprItem.MakePixelPerfect();
        transform.localScale = Vector3.one;
        // Usable rows get the same Color32 that Unlock applies; locked rows get a white name and a
        // separate price colour.
        itemsPropName.color = using_ ? (Color)new Color32(68, 102, 152, 255) : Color.white;
        itemPropPrice.color = using_ ? new Color32(68, 102, 152, 255) : new Color32(255, 223, 10, 255);
    }

    public void ClickItem()
    {
        if (using_)
        {
            ingameUI.UseProp(id, this);
        }
        else if (purchasetype == 0)
        {
            ingameUI.BuyProp(id, price, gameObject, itemsPropName.text);
        }
        else
        {
            // One view per tap; the unlock comes on the tap when the count reaches the price.
            int currentVideoWatch = PlayerPrefs.GetInt(PLAYERPREFSNAME, 0);
            // Price 2: the first tap saves 1 and shows 1/2; the second saves 2, and
            // UpdateVideoAmount sees 2 >= 2 and unlocks. Unlock here runs only when the saved
            // count was already full but the row was still locked.
            if (currentVideoWatch >= price)
            {
                Unlock();
            }
            else
            {
                PlayerPrefs.SetInt(PLAYERPREFSNAME, currentVideoWatch + 1);
                UpdateVideoAmount();
            }
        }
    }

    private void UpdateVideoAmount()
    {
        itemPropWatch.color = Color.white;
        int currentVideoWatch = PlayerPrefs.GetInt(PLAYERPREFSNAME, 0);
        // Shows count/price, for example 1/3, wrapped in NGUI bracket colour tags that each close
        // with [-].
        itemPropWatch.text = "[E20E08FF]" + currentVideoWatch + "[-][FFFFFFFF]/" + price + "[-]";
        if (currentVideoWatch >= price)
        {
            Unlock();
        }
    }

    /// <summary>
    /// Only this row's state and display change; nothing is saved, so the next SetItem call decides
    /// using_ again from its argument.
    /// </summary>
    public void Unlock()
    {
        using_ = true;
        locker.SetActive(false);
        locker2.SetActive(false);
        itemsPropName.color = new Color32(68, 102, 152, 255);
        itemPropPrice.color = new Color32(68, 102, 152, 255);
    }
}
