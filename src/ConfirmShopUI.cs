/*
 * Confirmation dialog for coin purchases from the shop. Show will not open the dialog when the
 * balance is below the price; it plays the coin display's tween instead. Otherwise Show stores the
 * pending item and opens the dialog. Yes charges the coins, records the unlock in GameData for the
 * shop type, unlocks the item's component and selects the item. Both Yes and No close the dialog.
 */
using UnityEngine;

public class ConfirmShopUI : GameUI
{
    /// <summary>
    /// Pending purchase, filled by Show and read by Yes. shopItem must carry the item component
    /// that matches shopType.
    /// </summary>
    int shopId;
    int price;
    SHOPTYPE shopType;
    GameObject shopItem;
    [SerializeField]
    UILabel content;
	public ShopCoinUI shopCoinUI;

    public void Show(int shopId, int price, SHOPTYPE shopType, GameObject shopItem, string name)
    {
		if(!CheckCoin(price))
		{
			shopCoinUI.playTween();
			return;
		}
        this.shopId = shopId;
        this.price = price;
        this.shopType = shopType;
        this.shopItem = shopItem;
        // The language pack entry is a format string that takes the item name as its first
        // argument.
        content.text = string.Format(GameData.Instance.usingLangPack["doyouwant"], name);
        this.Show();
    }

    bool CheckCoin(int price)
    {
        return GameData.Instance.Coin >= price;
    }

    private void Yes()
    {
        // The balance is checked again because it can change while the dialog is open. If it has
        // fallen short, nothing is charged and the dialog just closes.
        if (CheckCoin(price))
        {
            GameData.Instance.Coin -= price;
            switch (shopType)
            {
                case SHOPTYPE.LEVEL:
                    var lockGear = GameData.Instance.listLockGear;
                    // Level unlocks are stored as text, so shop id 3 is saved as 3:0.
                    lockGear.Add(shopId + ":0");
                    // Each list is written back through its GameData property after the add, in
                    // every branch below.
                    GameData.Instance.listLockGear = lockGear;
                    shopItem.GetComponent<ShopLevelItem>().Unlock();
					GameplayController.instance.PreGameUI.OpenLevel(shopItem.GetComponent<ShopLevelItem>().id, shopItem.GetComponent<ShopLevelItem>());
					GameData.Instance.AddDailyGoal(DAILYGOAL.UNLOCKMAP, 1);
                    break;
                case SHOPTYPE.CHARACTER:
                    var characters = GameData.Instance.unlockCharacter;
                    characters.Add(shopId);
                    GameData.Instance.unlockCharacter = characters;
                    shopItem.GetComponent<CharacterItem>().Unlock();
                    GameplayController.instance.GamingUI.UseCharacter(shopItem.GetComponent<CharacterItem>().id, shopItem.GetComponent<CharacterItem>());
                    break;
                case SHOPTYPE.VEHICLE:
                    var vehicles = GameData.Instance.unlockVehicle;
                    vehicles.Add(shopId);
                    GameData.Instance.unlockVehicle = vehicles;
                    shopItem.GetComponent<VehicleItem>().Unlock();
					GameplayController.instance.GamingUI.UseVehicle(shopItem.GetComponent<VehicleItem>().id, shopItem.GetComponent<VehicleItem>());
                    break;
                case SHOPTYPE.PROP:
                    var props = GameData.Instance.unlockProp;
                    props.Add(shopId);
                    GameData.Instance.unlockProp = props;
                    shopItem.GetComponent<PropItem>().Unlock();
                    GameplayController.instance.GamingUI.UseProp(shopItem.GetComponent<PropItem>().id, shopItem.GetComponent<PropItem>());
                    break;
            }
        }
        Hide();
    }

    private void No()
    {
        Hide();
    }
}
