/*
 * Shows one character in the shop. SetItem fills the labels, the lock icons, the sprite and the
 * sale badge from values that IngameUI passes in. ClickItem sends a tap back to that IngameUI,
 * either to use the character or to buy it. The owned flag using_ decides both the label colors
 * and what a tap does, and Unlock sets it. For entries that are not paid in coins, a watched-video
 * count is kept in PlayerPrefs under a key built from the id. SetItem must therefore run before
 * any tap.
 */
using UnityEngine;

public class CharacterItem : MonoBehaviour {
    private IngameUI ingameUI;
    public int id;
    public int price;
    public int purchasetype;
    private bool using_;
    [SerializeField]
    private UILabel itemsCharacterName;
    [SerializeField]
    private UILabel itemCharacterPrice;
    [SerializeField]
    private UILabel itemCharacterWatch;

    public GameObject locker;

    public GameObject locker2;

    public UISprite sprItem;

    public GameObject isUsing;

    public GameObject saleIcon;

    public UILabel lbSale;

    /// <summary>
    /// This is the PlayerPrefs key for this character's count, built from id, so it points to the
    /// right entry only after SetItem has set id. Example: id 7 gives "charbuy7".
    /// </summary>
    private string PLAYERPREFSNAME
    {
        get
        {
            return "charbuy" + id;
        }
    }

    /// <summary>
    /// Call this once, right after the entry is instantiated. An id below zero always counts as
    /// owned, whatever _using says. The sale check runs last, so when it applies it replaces the
    /// price text written by the switch.
    /// </summary>
    public void SetItem(int _id, int _price, int _purchasetype, bool _using,IngameUI iui,int saleId, int salePercent)
    {
        ingameUI = iui; 
        id = _id;
        price = _price;
        purchasetype = _purchasetype;
        using_ = _using;

        if(_id < 0)
        {
            using_ = true;
        }
        itemsCharacterName.text = GameData.Instance.getStickName(_id);

        switch (_purchasetype)
        {
            // Coin and dollar entries show the first lock icon until owned, and video entries show
            // locker2 instead.
            case 0:
                itemCharacterPrice.text = string.Empty + _price;
                locker.SetActive(!using_);
                locker2.SetActive(false);
                break;
            case 1:
                itemCharacterPrice.text = "Video: " + _price;
                locker.SetActive(false);
                locker2.SetActive(!using_);
                // This reads the stored count and can unlock the entry at once if the count
                // already reaches the price.
                UpdateVideoAmount();
                break;
            case 2:
                itemCharacterPrice.text = "Dollar: " + _price;
                locker.SetActive(!using_);
                locker2.SetActive(false);
                break;
        }

        // The sprite name is "char" plus the id, and the label colors follow the owned flag set
        // above.
        SetSprite("char");

        transform.localScale = Vector3.one;

        if (_id == saleId && salePercent > 0)
        {
            saleIcon.SetActive(true);
            lbSale.text = salePercent + "%";
            // The price is reduced by the percent and rounded. Example: 99 at 30 percent gives
            // RoundToInt(99 * 70 * 0.01) = RoundToInt(69.3) = 69.
            price = Mathf.RoundToInt(price * (100 - salePercent) * 0.01f);
            itemCharacterPrice.text = string.Empty + price;
        }
        else
        {
            saleIcon.SetActive(false);
        }
    }

    /// <summary>
    /// A tap on an owned entry asks IngameUI to equip it. A coin entry goes to the confirm panel
    /// with the price after any discount. Every other type adds one to the stored count per tap.
    /// </summary>
    public void ClickItem()
    {
        if (using_)          //Da mua
        {
            ingameUI.UseCharacter(id,this);
        }
        else                // Chua mua
        {
            if (purchasetype == 0)
            {
                ingameUI.BuyCharacter(id, price,this.gameObject,itemsCharacterName.text);
            }
            else
            {
                int currentVideoWatch = PlayerPrefs.GetInt(PLAYERPREFSNAME, 0);
                // Example: with price 3 and a stored count of 2, this tap stores 3.
                // UpdateVideoAmount then unlocks the entry, since 3 >= 3.
                if(currentVideoWatch >= price)
                {
                    Unlock();
                }
                else
                {
                    currentVideoWatch += 1;
                    PlayerPrefs.SetInt(PLAYERPREFSNAME, currentVideoWatch);
                    UpdateVideoAmount();
                }
            }
            
        }
    }

    /// <summary>
    /// Shows the stored count over the price, with NGUI color tags, and unlocks the entry once the
    /// count reaches the price.
    /// </summary>
    private void UpdateVideoAmount()
    {
        itemCharacterWatch.color = Color.white;
        int currentVideoWatch = PlayerPrefs.GetInt(PLAYERPREFSNAME, 0);
        itemCharacterWatch.text = "[E20E08FF]" + currentVideoWatch + "[-][FFFFFFFF]/"+ price + "[-]";
        if (currentVideoWatch >= price)
        {
            Unlock();
        }
    }

    /// <summary>
    /// This only changes this entry's flag and colors. No ownership is written here.
    /// </summary>
    public void Unlock()
    {
        using_ = true;
        locker.SetActive(false);
        locker2.SetActive(false);
        itemsCharacterName.color = new Color32( 68, 102, 152, 255);
        itemCharacterPrice.color = new Color32(68, 102, 152, 255);
    }

    /// <summary>
    /// The scale is set after MakePixelPerfect, so every sprite ends at 0.9 of its native pixel
    /// size.
    /// </summary>
    private void SetSprite(string linkSkin)
    {
        this.sprItem.spriteName = linkSkin + id;
        this.sprItem.MakePixelPerfect();
        this.sprItem.transform.localScale = Vector3.one * 0.9f;

        if (using_)
        {
            itemsCharacterName.color = new Color32(68, 102, 152, 255);
            itemCharacterPrice.color = new Color32(68, 102, 152, 255);
        }
        else
        {
            itemsCharacterName.color = Color.white;
            itemCharacterPrice.color = new Color32(255, 223, 10, 255);
        }
    }
}
