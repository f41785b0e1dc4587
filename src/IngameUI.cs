/*
 * Drives the in-game overlay. It listens to GameplayController events for camera, gameplay state
 * and goal changes, and shows or hides buttons and panels for each state. It also runs three shops
 * for characters, vehicles and props. Each shop grid is filled once from a GameData list, and
 * every entry calls back here when tapped. The Use methods then equip the item through
 * GameplayController, and the Buy methods open its confirm panel. One private field per shop
 * remembers the entry marked as in use, so that choosing another entry moves the mark.
 */
using UnityEngine;

public class IngameUI : GameUI
{

    /// <summary>
    /// This is cached in Awake and used by every handler. OnDestroy removes all three subscriptions
    /// from it.
    /// </summary>
    private GameplayController gamelayManager;

    public UILabel lbCameraType;
    public TweenAlpha tweenClickAlpha;

    public GameObject btnBack;
    public GameObject btnSwitchCam;
    public GameObject btnStateNow;
    public GameObject pnl_Pause;
    public GameObject pnlShop;

    public TweenScale Count;

    public GameObject pnlGoal;
    public GoalUI goalUI;

    public GameObject pnlShopCharacter;
    public GameObject pnlShopVehicle;
    public GameObject pnlShopProp;

    public GameObject pnlShopInspect;

    /// <summary>
    /// These are the layers the tap ray in OnClickPad can hit, so only obstacles on them open the
    /// prop shop.
    /// </summary>
    public LayerMask maskProp;

    [SerializeField]
    private CharacterItem itemStick;
    [SerializeField]
    private UIGrid grStick;

    /// <summary>
    /// This is the character entry that carries the in-use mark. It stays null until the grid is
    /// built with the active doll in it, or until an entry is used.
    /// </summary>
    private CharacterItem itemUsingStick;

    [SerializeField]
    private VehicleItem itemVehicle;
    [SerializeField]
    private UIGrid grVehicle;

    /// <summary>
    /// This is the vehicle entry that carries the in-use mark. It is set while building the grid or
    /// by UseVehicle.
    /// </summary>
    private VehicleItem itemUsingVehicle;

    [SerializeField]
    private PropItem itemProp;
    [SerializeField]
    private UIGrid grProp;
    /// <summary>
    /// This is the obstacle chosen by the last ShowProps call. UseProp places the chosen prop on
    /// it, so it must be set before any prop entry is tapped.
    /// </summary>
    private Obstacle currentPlaceProp;

    /// <summary>
    /// This is the prop entry that carries the in-use mark for the obstacle that is currently open.
    /// </summary>
    private PropItem itemUsingProp;

    [SerializeField]
    private UISprite sprGoalIcon;
    [SerializeField]
    private UILabel lbGoalAmount;

    private void Awake()
    {
        gamelayManager = GameplayController.instance;
        gamelayManager.OnChangeCamera += OnChangeCamera;
        gamelayManager.OnGameplayStateChange += OnGameplayStateChange;
        gamelayManager.OnGoalChange += OnGoalChange;
    }

    /// <summary>
    /// Draws the goal panel with a progress of 0, then calls OnGoalChange with the stored progress
    /// so the counter label matches it.
    /// </summary>
    public void ShowGoalIngame()
    {
        Goal goal = gamelayManager.CurrentGoal;
        goalUI.SetUI(goal._type, goal._goalString, 0, goal._amount, goal._reward);
        OnGoalChange(goal, GameData.Instance.goalProgress);
    }

    void OnDestroy()
    {
        gamelayManager.OnChangeCamera -= OnChangeCamera;
        gamelayManager.OnGameplayStateChange -= OnGameplayStateChange;
        gamelayManager.OnGoalChange -= OnGoalChange;
    }

    /// <summary>
    /// Camera types outside these three cases leave the label unchanged, but the coroutines are
    /// still stopped.
    /// </summary>
    private void OnChangeCamera(int camType)
    {
        StopAllCoroutines();

        switch ((CAMERAFOLLOWTYPE)camType)
        {
            case CAMERAFOLLOWTYPE.STICKMAN:
                ShowCam("Stickman Camera");
                break;
            case CAMERAFOLLOWTYPE.FIRSTPERSON:
                ShowCam("First Person Camera");
                break;
            case CAMERAFOLLOWTYPE.CINEMATIC:
                ShowCam("Cinematic Camera");
                break;
        }
    }

    /// <summary>
    /// The tween restarts from its beginning, so each switch shows the label again even during a
    /// fade.
    /// </summary>
    private void ShowCam(string text)
    {
        lbCameraType.text = text;
        tweenClickAlpha.ResetToBeginning();
        tweenClickAlpha.PlayForward();
    }

    /// <summary>
    /// Every listed state sets all five controls, so the result never depends on the previous
    /// state. READY and OBSTACLE also toggle prop display, and ENDGAME asks GameplayController for
    /// UI 2. Other states change nothing.
    /// </summary>
    private void OnGameplayStateChange(GAMEPLAYSTATE gameplayState)
    {
        switch (gameplayState)
        {
            case GAMEPLAYSTATE.READY:
                btnBack.gameObject.SetActive(true);
                btnStateNow.gameObject.SetActive(false);
                pnlShop.SetActive(true);
                btnSwitchCam.SetActive(true);
                pnlGoal.SetActive(true);
                gamelayManager.propShow(false);
                break;
            case GAMEPLAYSTATE.OBSTACLE:
                btnBack.gameObject.SetActive(false);
                btnStateNow.gameObject.SetActive(false);
                pnlShop.SetActive(false);
                btnSwitchCam.SetActive(true);
                pnlGoal.SetActive(false);
                gamelayManager.propShow(true);
                break;
            case GAMEPLAYSTATE.STEERING:
                btnBack.gameObject.SetActive(false);
                btnStateNow.gameObject.SetActive(false);
                pnlShop.SetActive(false);
                btnSwitchCam.SetActive(false);
                pnlGoal.SetActive(false);
                break;
            case GAMEPLAYSTATE.SIMULATING:
                btnBack.gameObject.SetActive(false);
                // The state button appears during simulation only when a vehicle is active.
                if (GameplayController.instance.activeVehicle != null)
                    btnStateNow.gameObject.SetActive(true);
                else
                    btnStateNow.gameObject.SetActive(false);
                pnlShop.SetActive(false);
                btnSwitchCam.SetActive(true);
                pnlGoal.SetActive(true);
                break;
            case GAMEPLAYSTATE.ENDGAME:
                btnBack.gameObject.SetActive(false);
                btnStateNow.gameObject.SetActive(false);
                pnlShop.SetActive(false);
                btnSwitchCam.SetActive(false);
                pnlGoal.SetActive(false);
                gamelayManager.ShowUI(2, false);
                break;
            case GAMEPLAYSTATE.OVERVIEW:
                btnBack.gameObject.SetActive(false);
                btnStateNow.gameObject.SetActive(false);
                pnlShop.SetActive(false);
                btnSwitchCam.SetActive(false);
                pnlGoal.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Handles a tap on the pad according to the state. In overview it closes the map overview, and
    /// in steering it ends steering. In obstacle mode it casts a ray of up to 1000 units from the
    /// last touch against maskProp and opens the prop shop for an Obstacle it hits. In any other
    /// state the tap does nothing.
    /// </summary>
    public void OnClickPad()
    {
        if (GameplayController.instance.gameplayState == GAMEPLAYSTATE.OVERVIEW)
        {
            GameplayController.instance.HideMapOverview();
        }
        else if (GameplayController.instance.gameplayState == GAMEPLAYSTATE.STEERING)
        {
            GameplayController.instance.EndSteer();
        }
        else if (GameplayController.instance.gameplayState == GAMEPLAYSTATE.OBSTACLE)
        {
            Ray ray = Camera.main.ScreenPointToRay(UICamera.lastTouchPosition);
            RaycastHit hit = new RaycastHit();

            if (Physics.Raycast(ray, out hit, 1000, maskProp.value))
            {
                Obstacle obstacle = hit.collider.gameObject.GetComponent<Obstacle>();
                if (obstacle != null)
                {
                    ShowProps(obstacle);
                }
            }
        }
    }

    /// <summary>
    /// The tween restarts before the new text plays, so quick calls each show their own count.
    /// </summary>
    public void ShowCount(string text)
    {
        Count.ResetToBeginning();
        Count.GetComponent<UILabel>().text = text;
        Count.PlayForward();
    }

    #region Pause
    /// <summary>
    /// A timeScale of 0 halts time-scaled updates while the pause panel is open, and ResumeGame
    /// sets it back to 1.
    /// </summary>
    private void PauseGame()
    {
        Time.timeScale = 0;
        pnl_Pause.SetActive(true);
    }

    private void ResumeGame()
    {
        pnl_Pause.SetActive(false);
        Time.timeScale = 1;
    }

    private void ToLevels()
    {
        pnl_Pause.SetActive(false);
        gamelayManager.ShowUI(0, true);
    }
    #endregion

    /// <summary>
    /// Opens the character shop. The sale string is parsed on every call, but the grid is built
    /// only while it is empty. Later calls therefore keep the entries, prices and sale badges from
    /// the first build.
    /// </summary>
    public void ShowCharacters()
    {
        gamelayManager.ShopInspect(true);

        btnSwitchCam.SetActive(false);
        pnlShopInspect.SetActive(false);
        pnlShopCharacter.SetActive(true);
        pnlShopVehicle.SetActive(false);
        btnBack.gameObject.SetActive(false);

        // The stored value has the form "character:discount"; the second field is passed on as
        // salePercent. A value without a colon makes the index 1 lookup throw.
        int saleId = int.Parse(GameData.CharacterSale.Split(':')[0]);
        int salePercent = int.Parse(GameData.CharacterSale.Split(':')[1]);
        // An id of -1 means the sale goes to a character the player does not own, chosen here.
        if (saleId == -1)
        {
            saleId = gamelayManager.GetDollNotOwned();
        }

        if (grStick.transform.childCount != 0)
        {
            return;
        }

        // One entry is made per character row. The entry that matches the active doll gets the
        // in-use mark and is remembered for UseCharacter.
        foreach (var item in GameData.Instance.ListCharacter)
        {
            int _id = item["id"].AsInt;
            int _price = item["price"].AsInt;
            int _purchasetype = item["purchasetype"].AsInt;

            CharacterItem characterItem = Instantiate(itemStick, grStick.transform);
            characterItem.SetItem(_id, _price, _purchasetype, GameData.Instance.checkHasDoll(_id),this, saleId, salePercent);

            if (_id == gamelayManager.activeDoll.DollID)
            {
                characterItem.isUsing.SetActive(true);
                itemUsingStick = characterItem;
            }
            else
            {
                characterItem.isUsing.SetActive(false);
            }
        }

        // Lays out the new entries and scrolls the list back to its start. The grid's parent must
        // carry a UIScrollView.
        grStick.Reposition();
        grStick.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    public void HideCharacters()
    {
        gamelayManager.ShopInspect(false);

        pnlShopInspect.SetActive(true);
        pnlShopCharacter.SetActive(false);
        btnBack.gameObject.SetActive(true);
        btnSwitchCam.SetActive(true);
    }

    /// <summary>
    /// Called by a CharacterItem tap on an owned entry. The mark moves first. Choosing the doll
    /// that is already active just closes the shop. Any other id is saved as the current body in
    /// GameConfig and spawned, and the shop stays open.
    /// </summary>
    public void UseCharacter(int id, CharacterItem currentItem)
    {
        if (itemUsingStick != null)
        {
            itemUsingStick.isUsing.SetActive(false);
        }
        itemUsingStick = currentItem;

        itemUsingStick.isUsing.SetActive(true);

        if (gamelayManager.activeDoll.DollID == id)
        {
            HideCharacters();
            return;
        }

        GameConfig.Instance.MODEL_CURRENT_BODY = id;
        gamelayManager.SpawnDoll(id);
    }

    /// <summary>
    /// Passes the purchase to the shared confirm panel, tagged as a character, together with the
    /// entry's GameObject and name.
    /// </summary>
    public void BuyCharacter(int idBuy, int priceBuy, GameObject itemIngame, string nameItem)
    {
        gamelayManager.ComfirmPanel.Show(idBuy, priceBuy, SHOPTYPE.CHARACTER, itemIngame, nameItem);
    }

    /// <summary>
    /// Follows the same flow as ShowCharacters, but it also hides the prop panel.
    /// </summary>
    public void ShowVehicle()
    {
        gamelayManager.ShopInspect(true);
        btnSwitchCam.SetActive(false);
        pnlShopInspect.SetActive(false);
        pnlShopCharacter.SetActive(false);
        pnlShopVehicle.SetActive(true);
        pnlShopProp.SetActive(false);
        btnBack.gameObject.SetActive(false);

        // Same "vehicle:discount" parsing as in ShowCharacters.
        int saleId = int.Parse(GameData.VehicleSale.Split(':')[0]);
        int salePercent = int.Parse(GameData.VehicleSale.Split(':')[1]);
        if (saleId == -1)
        {
            saleId = gamelayManager.GetVehicleNotOwned();
        }

        if (grVehicle.transform.childCount != 0)
        {
            return;
        }

        foreach (var item in GameData.Instance.ListVehicle)
        {
            int _id = item["id"].AsInt;
            int _price = item["price"].AsInt;
            int _purchasetype = item["purchasetype"].AsInt;

            VehicleItem vehicleItem = Instantiate(itemVehicle, grVehicle.transform);
            vehicleItem.SetItem(_id, _price, _purchasetype, GameData.Instance.checkHasVehicle(_id), this, saleId, salePercent);

            // With no active vehicle, the entry with id 0 gets the mark, in line with VehicleItem
            // treating id 0 as always owned.
            if (gamelayManager.activeVehicle != null)
            {
                if (_id == gamelayManager.activeVehicle.VehicleID)
                {
                    vehicleItem.isUsing.SetActive(true);
                    itemUsingVehicle = vehicleItem;
                }
                else
                {
                    vehicleItem.isUsing.SetActive(false);
                }
            }
            else
            {
                if(_id == 0)
                {
                    vehicleItem.isUsing.SetActive(true);
                    itemUsingVehicle = vehicleItem;
                }
                else
                {
                    vehicleItem.isUsing.SetActive(false);
                }
            }
        }

        grVehicle.Reposition();
        grVehicle.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    public void HideVehicle()
    {
        gamelayManager.ShopInspect(false);
        pnlShopInspect.SetActive(true);
        pnlShopVehicle.SetActive(false);
        btnBack.gameObject.SetActive(true);
        btnSwitchCam.SetActive(true);
    }

    /// <summary>
    /// Works like UseCharacter, except that the active vehicle may be null, in which case any id
    /// spawns a vehicle. This method writes nothing to GameConfig.
    /// </summary>
    public void UseVehicle(int id, VehicleItem currentItem)
    {
        if (itemUsingVehicle != null)
        {
            itemUsingVehicle.isUsing.SetActive(false);
        }
        itemUsingVehicle = currentItem;

        itemUsingVehicle.isUsing.SetActive(true);
        
        if (gamelayManager.activeVehicle != null && id == gamelayManager.activeVehicle.VehicleID)
        {
            HideVehicle();
            return;
        }

        gamelayManager.SpawnVehicle(id);
    }

    public void BuyVehicle(int idBuy, int priceBuy, GameObject itemIngame, string nameItem)      // Mua vehicle
    {
        gamelayManager.ComfirmPanel.Show(idBuy, priceBuy, SHOPTYPE.VEHICLE,itemIngame,nameItem);
    }

    /// <summary>
    /// Opens the prop shop for one obstacle and hides the other shop panels, the camera button and
    /// the state button.
    /// </summary>
    public void ShowProps(Obstacle _currentObstacle)
    {
        currentPlaceProp = _currentObstacle;
        btnSwitchCam.SetActive(false);
        btnStateNow.SetActive(false);
        pnlShopInspect.SetActive(false);
        pnlShop.SetActive(false);
        pnlShopCharacter.SetActive(false);
        pnlShopVehicle.SetActive(false);
        pnlShopProp.SetActive(true);

        // The list is built once; later openings move the using mark to this obstacle's prop.
        if (grProp.transform.childCount != 0)
        {
            foreach (PropItem propItem in grProp.gameObject.GetComponentsInChildren<PropItem>(true))
            {
                // When the obstacle holds no prop, the comparison is against -1, so the entry with
                // id -1 gets the mark, as in the first build below.
                bool inUse = propItem.id == (_currentObstacle.CurrentPlaceProp != null ? _currentObstacle.CurrentPlaceProp.PropID : -1);
                propItem.isUsing.SetActive(inUse);
                if (inUse)
                    itemUsingProp = propItem;
            }
            return;
        }

        // On the first build, entries follow the same in-use rule as the rebuild branch above.
        foreach (var item in GameData.Instance.ListProp)
        {
            int _id = item["id"].AsInt;
            int _price = item["price"].AsInt;
            int _purchasetype = item["purchasetype"].AsInt;

            PropItem propItem = Instantiate(itemProp, grProp.transform);
            propItem.SetItem(_id, _price, _purchasetype, GameData.Instance.checkHasProp(_id),this);

            if (_currentObstacle.CurrentPlaceProp != null)
            {
                if(_id == _currentObstacle.CurrentPlaceProp.PropID)
                {
                    propItem.isUsing.SetActive(true);
                    itemUsingProp = propItem;
                }
                else
                {
                    propItem.isUsing.SetActive(false);
                }
            }
            else
            {
                if (_id == -1)
                {
                    propItem.isUsing.SetActive(true);
                    itemUsingProp = propItem;
                }
                else
                {
                    propItem.isUsing.SetActive(false);
                }
            }
        }

        grProp.Reposition();
        grProp.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Unlike HideCharacters and HideVehicle, this neither calls ShopInspect nor shows the back
    /// button.
    /// </summary>
    public void HideProps()
    {
        pnlShopInspect.SetActive(true);
        pnlShopProp.SetActive(false);
        btnSwitchCam.SetActive(true);
    }

    /// <summary>
    /// Called by a PropItem tap. It gets a prop for this id at the obstacle's transform, places it,
    /// moves the mark, closes the shop and adds 1 to the daily use-prop goal. ShowProps must have
    /// set currentPlaceProp before this runs.
    /// </summary>
    public void UseProp(int id, PropItem currentItem)
    {
        Prop prop = gamelayManager.GetProp(id, currentPlaceProp.transform);
        currentPlaceProp.PlaceProp(prop);

        if (itemUsingProp != null)
            itemUsingProp.isUsing.SetActive(false);
        itemUsingProp = currentItem;
        itemUsingProp.isUsing.SetActive(true);

        HideProps();
        GameData.Instance.AddDailyGoal(DAILYGOAL.USEPROP, 1);

    }

    public void BuyProp(int idBuy, int priceBuy, GameObject itemIngame, string nameItem)        // Mua Props
    {
        gamelayManager.ComfirmPanel.Show(idBuy, priceBuy, SHOPTYPE.PROP, itemIngame, nameItem);
    }

    /// <summary>
    /// Serves both as the event handler and as the direct call from ShowGoalIngame. The amount is a
    /// float, so 2.5 out of 10 shows as "2.5/10".
    /// </summary>
    private void OnGoalChange(Goal currGoal, float currentAmount)
    {
        lbGoalAmount.text = currentAmount + "/" + currGoal._amount;
    }
}
