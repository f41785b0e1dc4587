/*
 * Runs the main menu: the settings toggles, the daily bonus panel, the map list and the sale
 * bundle offers. Start syncs the toggle sprites with GameConfig and opens the daily bonus if it
 * has not been shown today. Outside sale data arrives through OnDoneLoadPackAPI and
 * OnDoneDiscountFromAPI. The bundle is shown at once, or after the daily prize is collected if the
 * bonus panel is open. Discounts are kept in GameData as "id:percent" strings, and the bundle
 * offer as "map:char:vehicle:flag". Map entries call back into OpenLevel and BuyLevel.
 */
using UnityEngine;
using System;

public class MenuUI : GameUI {
    [SerializeField]
    private GameObject bgContainer;

    [SerializeField]
    private GameObject ShowMenu;
    [SerializeField]
    private GameObject MenuLevel;

    private GameplayController gameplayController;

    public UISprite sprSound1;
    public UISprite sprSound2;

    public UISprite sprViple1;
    public UISprite sprViple2;

    public UISprite sprSlow1;
    public UISprite sprSlow2;

    public UISprite sprParticleEff1;
    public UISprite sprParticleEff2;

    /// <summary>
    /// This is the bundle id from the last OnDoneLoadPackAPI call. A value of 0 means no bundle,
    /// and ShowSaleBundle ignores it.
    /// </summary>
    private int currentBundleID;

    //Daily
    [SerializeField]
    private DailyBonusItem dailyItem;
    [SerializeField]
    private UIGrid grDaily;
    /// <summary>
    /// This is the day offered by the open daily panel, and CollectPrize pays the row with this
    /// day.
    /// </summary>
    private int currentDailyDay;
    /// <summary>
    /// This is true while the daily panel is open, so a bundle that arrives meanwhile waits for
    /// CollectPrize.
    /// </summary>
    private bool isViewingDaily;
    [SerializeField]
    private ShopLevelItem mapItem;
    [SerializeField]
    private UIGrid grShop;
    /// <summary>
    /// usingMapChild is the entry that CenterChild centers on. It is null for map 0, and in that
    /// case the list is reset to its start instead.
    /// </summary>
    private ShopLevelItem usingMap;
    private Transform usingMapChild;
    public BundleUI bundle;

    /// <summary>
    /// Each setting has two sprites that always get the same name, and MakePixelPerfect resizes
    /// them to fit the new sprite.
    /// </summary>
    void Start () {
        gameplayController = GameplayController.instance;
        sprSound1.spriteName = GameConfig.Instance.sound ? "volum1" : "volum2";
        sprSound2.spriteName = GameConfig.Instance.sound ? "volum1" : "volum2";

        sprViple1.spriteName = GameConfig.Instance.vibrate ? "vible" : "vible2";
        sprViple2.spriteName = GameConfig.Instance.vibrate ? "vible" : "vible2";

        sprSlow1.spriteName = GameConfig.Instance.changeSpeed ? "oc sen" : "oc-sen2";
        sprSlow2.spriteName = GameConfig.Instance.changeSpeed ? "oc sen" : "oc-sen2";

        sprParticleEff1.spriteName = GameConfig.Instance.isParticleEffect ? "k1" : "k2";
        sprParticleEff2.spriteName = GameConfig.Instance.isParticleEffect ? "k1" : "k2";

        sprSound1.MakePixelPerfect();
        sprSound2.MakePixelPerfect();
        sprViple1.MakePixelPerfect();
        sprViple2.MakePixelPerfect();
        sprSlow1.MakePixelPerfect();
        sprSlow2.MakePixelPerfect();
        sprParticleEff1.MakePixelPerfect();
        sprParticleEff2.MakePixelPerfect();

        isViewingDaily = ShowDaily();
    }

    public void OnDoneLoadPackAPI(int id)
    {
        // The id is stored in any case, so CollectPrize can show the bundle once the daily panel
        // closes.
        currentBundleID = id;
        if (!isViewingDaily)
            ShowSaleBundle(currentBundleID);
    }

    /// <summary>
    /// Only the first call on a new day writes the three discounts, each with -1 as the id so the
    /// sale item is picked when the shop opens. Later calls on the same day change nothing.
    /// </summary>
    public void OnDoneDiscountFromAPI(int discountMap, int discountChar, int discountVehicle)
    {
        DateTime datetime = new DateTime(System.DateTime.Today.Year, System.DateTime.Today.Month, System.DateTime.Today.Day);
        if (GameData.discountDate < datetime)
        {
            GameData.discountDate = datetime;
            GameData.CharacterSale = "-1:" + discountChar;
            GameData.MapSale = "-1:" + discountMap;
            GameData.VehicleSale = "-1:" + discountVehicle;
        }
    }

    void Update () {

    }

    public void Play()
    {
        ShowLevels();
    }

    public void Replays()
    {
        Everyplay.Show();
    }

    public void MoreGames()
    {

    }

    public void Exit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Turning sound off stops the background music, and turning it on plays the music again. The
    /// sprites then follow the new value.
    /// </summary>
    public void Sound()
    {
        if (GameConfig.Instance.sound)
        {
            GameConfig.Instance.sound = false;
            gameplayController.bgMusic.Stop();
        }
        else
        {
            GameConfig.Instance.sound = true;
            gameplayController.bgMusic.Play();
        }

        sprSound1.spriteName = GameConfig.Instance.sound ? "volum1" : "volum2";
        sprSound2.spriteName = GameConfig.Instance.sound ? "volum1" : "volum2";

        sprSound1.MakePixelPerfect();
        sprSound2.MakePixelPerfect();
    }

    void Vibrate()
    {
        if (GameConfig.Instance.vibrate)
        {
            GameConfig.Instance.vibrate = false;
        }
        else
        {
            GameConfig.Instance.vibrate = true;
        }

        sprViple1.spriteName = GameConfig.Instance.vibrate ? "vible" : "vible2";
        sprViple2.spriteName = GameConfig.Instance.vibrate ? "vible" : "vible2";

        sprViple1.MakePixelPerfect();
        sprViple2.MakePixelPerfect();
    }

    public void Slow()
    {
        if (GameConfig.Instance.changeSpeed)
        {
            GameConfig.Instance.changeSpeed = false;
        }
        else
        {
            GameConfig.Instance.changeSpeed = true;
        }

        sprSlow1.spriteName = GameConfig.Instance.changeSpeed ? "oc sen" : "oc-sen2";
        sprSlow2.spriteName = GameConfig.Instance.changeSpeed ? "oc sen" : "oc-sen2";

        sprSlow1.MakePixelPerfect();
        sprSlow2.MakePixelPerfect();
    }

    void Top()
    {

    }

    public void ParticleEffect()
    {
        if (GameConfig.Instance.isParticleEffect)
        {
            GameConfig.Instance.isParticleEffect = false;
        }
        else
        {
            GameConfig.Instance.isParticleEffect = true;
        }

        sprParticleEff1.spriteName = GameConfig.Instance.isParticleEffect ? "k1" : "k2";
        sprParticleEff2.spriteName = GameConfig.Instance.isParticleEffect ? "k1" : "k2";

        sprParticleEff1.MakePixelPerfect();
        sprParticleEff2.MakePixelPerfect();
    }

    /// <summary>
    /// Shows the daily panel at most once per calendar day. The stored date is set to today before
    /// anything is drawn, so the day counts as shown even if the prize is not collected. The
    /// offered day is one past the last collected day and wraps to 0 after the last row. Example:
    /// with 7 rows and a last collected day of 6, day 0 is offered.
    /// </summary>
    private bool ShowDaily()
    {
        DateTime datetime = new DateTime(System.DateTime.Today.Year, System.DateTime.Today.Month, System.DateTime.Today.Day);
        if (GameData.currentTimeDailyBonus < datetime)
        {
            GameData.currentTimeDailyBonus = datetime;
            bgContainer.SetActive(true);
            currentDailyDay = GameData.currentDayDailyBonus + 1;
            if (currentDailyDay >= GameData.Instance.DailyBonus.Count)
                currentDailyDay = 0;
            foreach (var item in GameData.Instance.DailyBonus)
            {
                int _day = item["day"].AsInt;
                int _reward = item["reward"].AsInt;

                DailyBonusItem dailyItem1 = Instantiate(dailyItem, grDaily.transform);
                dailyItem1.SetItem(_day, _reward, currentDailyDay, this);
            }

            grDaily.Reposition();
            isViewingDaily = true;
            return true;
        }
        return false;
    }

    private void HideDaily()
    {
        isViewingDaily = false;
        bgContainer.SetActive(false);
    }

    /// <summary>
    /// Pays the prize passed in by the caller and closes the panel. Unlike CollectPrize, it does
    /// not store the collected day.
    /// </summary>
    public void TakePrizeDaily(int day, int prize)
    {
        GameData.Instance.Coin += prize;
        HideDaily();
    }

    /// <summary>
    /// Pays the row whose day equals currentDailyDay, stores that day as the last collected one and
    /// closes the panel. If no row matches, nothing is paid. In both cases the pending bundle is
    /// offered afterward.
    /// </summary>
    public void CollectPrize()
    {
        foreach (var item in GameData.Instance.DailyBonus)
        {
            int _day = item["day"].AsInt;
            int _reward = item["reward"].AsInt;

            if (_day == currentDailyDay)
            {
                GameData.Instance.Coin += _reward;
                GameData.currentDayDailyBonus = currentDailyDay;
                HideDaily();
            }
        }

        ShowSaleBundle(currentBundleID);
    }

    /// <summary>
    /// Opens the map list. The grid is built only once. On later calls only the center target is
    /// refreshed from usingMap, which must already be set whenever the grid has children.
    /// </summary>
    public void ShowLevels()
    {
        ShowMenu.SetActive(false);
        MenuLevel.SetActive(true);

        // Stored as "map:discount"; -1 in the first field picks a map the player does not own.
        int saleId = int.Parse(GameData.MapSale.Split(':')[0]);
        int salePercent = int.Parse(GameData.MapSale.Split(':')[1]);

        if (saleId == -1)
        {
            saleId = gameplayController.GetMapNotOwned();
        }

        Debug.Log(saleId + ":" + salePercent);

        if (grShop.transform.childCount != 0)
        {
            if (usingMap.id != 0)
            {
                usingMapChild = usingMap.transform;
            }
            else
            {
                usingMapChild = null;
            }
        }
        else
        {
            foreach (var item in GameData.Instance.ListMap)
            {
                int _id = item["id"].AsInt;
                int _price = item["price"].AsInt;
                int _purchasetype = item["purchasetype"].AsInt;

                ShopLevelItem shopLevelItem = Instantiate(mapItem, grShop.transform);
                shopLevelItem.SetItem(_id, _price, _purchasetype, GameData.Instance.checkHasMap(_id),this, saleId, salePercent);

                // The active map's entry is marked and becomes the center target, unless its id is
                // 0.
                if (_id == gameplayController.activeMap.MapID)
                {
                    usingMap = shopLevelItem;
                    shopLevelItem.isUsing.SetActive(true);
                    if(_id != 0)
                    {
                        usingMapChild = shopLevelItem.transform;
                    }
                    else
                    {
                        usingMapChild = null;
                    }
                    
                }
                else
                {
                    shopLevelItem.isUsing.SetActive(false);
                }
            }
        }
        // This runs CenterChild by name 0.05 seconds later, so renaming that method breaks the
        // call without a compile error.
        Invoke("CenterChild", 0.05f);
    }

    /// <summary>
    /// Centers the list on the active map's entry and then disables UICenterOnChild so it no longer
    /// recenters the list.
    /// </summary>
    private void CenterChild()
    {
        if(usingMapChild == null)
        {
            grShop.transform.parent.GetComponent<UIScrollView>().ResetPosition();
            return;
        }
        grShop.GetComponent<UICenterOnChild>().CenterOn(usingMapChild);
        grShop.GetComponent<UICenterOnChild>().enabled = false;
    }

    /// <summary>
    /// If OpenLevel left the map overview camera on, this switches back to camera 0.
    /// </summary>
    public void HideLevels()
    {
        ShowMenu.SetActive(true);
        MenuLevel.SetActive(false);

        if (gameplayController != null && gameplayController.followplayer.CameraType == CAMERAFOLLOWTYPE.MAPOVERVIEW)
            gameplayController.SetCamera(0);
    }

    /// <summary>
    /// Tapping the active map starts play. For any other map, the id is saved in GameConfig and the
    /// map is spawned. The overview camera moves to the map's inspect view only when the saved id
    /// changed. The mark then moves to the tapped entry, so a second tap on it starts the game.
    /// </summary>
    public void OpenLevel(int id, ShopLevelItem currentItem)
    {
        Firebase.Analytics.FirebaseAnalytics.SetCurrentScreen("gameid " + id, "UnityPlayerActivity");
        if (gameplayController.activeMap.MapID == id)
        {
            StartGame();
            return;
            
        }
        bool setMapInspect = GameConfig.Instance.MODEL_CURRENT_MAP != id;
        GameConfig.Instance.MODEL_CURRENT_MAP = id;
        gameplayController.SpawnMap();
        gameplayController.OnActorChange();
        if(setMapInspect)
            gameplayController.followplayer.ChangeCameraType(CAMERAFOLLOWTYPE.MAPOVERVIEW, gameplayController.activeMap.llInspectView.center);
        if (usingMap != null)
            usingMap.isUsing.SetActive(false);
        usingMap = currentItem;
        usingMap.isUsing.SetActive(true);
    }

    public void BuyLevel(int idBuy, int priceBuy, GameObject itemIngame, string nameItem)
    {
        gameplayController.ComfirmPanel.Show(idBuy, priceBuy, SHOPTYPE.LEVEL, itemIngame, nameItem);
    }

    public void StartGame()
    {
        gameplayController.ShowUI(1, false);
        gameplayController.SetCamera(0);
    }

    /// <summary>
    /// Shows a new bundle at most once per day. The bundle is built from a map, a character and a
    /// vehicle the player does not own, and saved with a final 0. Example: map 3, character 5 and
    /// vehicle 2 give "3:5:2:0". On later calls the same day, ShowBundleAgain redraws the saved
    /// bundle instead.
    /// </summary>
    public void ShowSaleBundle(int bundleId)
    {        
        if (bundleId == 0)
            return;
        DateTime datetime = new DateTime(System.DateTime.Today.Year, System.DateTime.Today.Month, System.DateTime.Today.Day);
        if (GameData.bundleDate < datetime)
        {
            int currentMapShow = gameplayController.GetMapNotOwned();
            int currentCharShow = gameplayController.GetDollNotOwned();
            int currentVehicleShow = gameplayController.GetVehicleNotOwned();
            GameData.endlessMapBundle = currentMapShow + ":" + currentCharShow + ":" + currentVehicleShow + ":0";

            GameData.bundleDate = datetime;
            bundle.Show(bundleId, currentMapShow, currentCharShow, currentVehicleShow);
        }
        else
        {
            ShowBundleAgain();
        }
    }

    /// <summary>
    /// Redraws only when the fourth field is 0. Any saved id the player now owns is replaced by a
    /// fresh not-owned pick, and the string and date are saved again. The stored string needs all
    /// four fields, or the index 3 lookup throws.
    /// </summary>
    public void ShowBundleAgain(bool shopButton = false)
    {
        int canWatch = int.Parse(GameData.endlessMapBundle.Split(':')[3]);
        if (canWatch == 0)
        {
            int currentMapShow = int.Parse(GameData.endlessMapBundle.Split(':')[0]);
            if (GameData.Instance.checkHasMap(currentMapShow))          //Da co -> random
            {
                currentMapShow = gameplayController.GetMapNotOwned();
            }
            int currentCharShow = int.Parse(GameData.endlessMapBundle.Split(':')[1]);
            if (GameData.Instance.checkHasDoll(currentCharShow))          //Da co -> random
            {
                currentCharShow = gameplayController.GetDollNotOwned();
            }
            int currentVehicleShow = int.Parse(GameData.endlessMapBundle.Split(':')[2]);
            if (GameData.Instance.checkHasVehicle(currentVehicleShow))          //Da co -> random
            {
                currentVehicleShow = gameplayController.GetVehicleNotOwned();
            }

            DateTime datetime = new DateTime(System.DateTime.Today.Year, System.DateTime.Today.Month, System.DateTime.Today.Day);
            GameData.endlessMapBundle = currentMapShow + ":" + currentCharShow + ":" + currentVehicleShow + ":0";
            GameData.bundleDate = datetime;
            bundle.Show(currentBundleID, currentMapShow, currentCharShow, currentVehicleShow, shopButton);
        }
    }

    public void showBundleButton()
    {
        ShowBundleAgain(true);
    }
}
