/*
 * Builds the game scene in code before the host runs it. Build clears the engine and both
 * registries, then makes a "Game" object with one child per singleton component, the camera rig,
 * and the shared audio and arrow prefabs. It then makes one UI child per UI class and fills the
 * controller's pools from JSON tables in Resources. After that, Fill walks each singleton's
 * serialized fields by reflection, and Set picks a value for each field: the registered singleton,
 * the shared arrow, a particle prefab, a cached item prefab, or a new child that is filled in
 * turn. Doll, Vehicle, Map and Prop build the physical prefabs from boxes and joints.
 * Engine.StartScene then starts everything, with GameData, GameConfig and GameplayController
 * passed first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Builds the game's one scene from its classes, as the Unity scene and its prefabs would hold it:
/// serialized references are wired, plain ones by a generic filler, and art is left blank.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Layer 8 is given to every obstacle, and IngameUI's mask is built from it.
    /// </summary>
    public const int ObstacleLayer = 8;
    /// <summary>
    /// This array and partPlaces run in parallel: entry i of partPlaces is the local position of
    /// partNames[i]. Entry 0, the hips, is the body that all other parts are jointed to.
    /// </summary>
    static readonly string[] partNames = { "Hips", "Spine", "Head", "LeftArm", "RightArm", "LeftLeg", "RightLeg" };
    static readonly Vector3[] partPlaces = { new Vector3(0, 1, 0), new Vector3(0, 1.5f, 0), new Vector3(0, 2, 0), new Vector3(-0.5f, 1.5f, 0), new Vector3(0.5f, 1.5f, 0), new Vector3(-0.2f, 0.5f, 0), new Vector3(0.2f, 0.5f, 0) };
    // Panels that the scene keeps closed until the game opens them, and where fields are placed.
    static readonly HashSet<string> closed = new HashSet<string> { "bgContainer", "MenuLevel", "pnl_Pause", "pnlShopCharacter", "pnlShopVehicle", "pnlShopProp", "pnlShopInspect", "dialog" };
    /// <summary>
    /// Maps a field name to the child of the current parent that its object is placed in; for
    /// example, lbScore goes under ScoreData. ".." means the parent of that parent, and a child
    /// name that isn't found falls back to the current parent.
    /// </summary>
    static readonly Dictionary<string, string> placedIn = new Dictionary<string, string> { { "grDaily", "bgContainer" }, { "grShop", "MenuLevel" }, { "grStick", "pnlShopCharacter" }, { "grVehicle", "pnlShopVehicle" }, { "grProp", "pnlShopProp" }, { "lbScore", "ScoreData" }, { "goalUI", "pnlGoal" }, { "lbCoin", ".." } };
    /// <summary>
    /// Each of these types is built once as a prefab, and every later field of that type shares it.
    /// </summary>
    static readonly HashSet<Type> items = new HashSet<Type> { typeof(DailyBonusItem), typeof(ShopLevelItem), typeof(CharacterItem), typeof(VehicleItem), typeof(PropItem), typeof(SmallHud) };
    /// <summary>
    /// Maps a type to the scene's one instance of it; Set gives that instance to every field of the
    /// type.
    /// </summary>
    static readonly Dictionary<Type, Component> singles = new Dictionary<Type, Component>();
    static readonly Dictionary<Type, Component> prefabs = new Dictionary<Type, Component>();
    /// <summary>
    /// Made in Build before any Fill runs. Arrow fields, ArrowRain and every ArrowLauncher share
    /// this one prefab.
    /// </summary>
    static Arrow arrow;

    /// <summary>
    /// Builds the scene and starts it in Unity's script order; PlayerPrefs go to prefsFile.
    /// </summary>
    public static GameplayController Build(string prefsFile)
    {
        // Everything is cleared first, so calling Build again leaves no singletons or prefabs from
        // the last build.
        Engine.Clear();
        singles.Clear();
        prefabs.Clear();
        PlayerPrefs.FilePath = prefsFile;
        // The feed is read from a local file through a file URI.
        GlobalVariable.FEED_URL = new Uri(Path.Combine(AppContext.BaseDirectory, "Feed", "feed.json")).AbsoluteUri;

        GameObject game = new GameObject("Game");
        Single<GameData>(game);
        Single<GameConfig>(game);
        GameplayController gc = Single<GameplayController>(game);
        Single<ShowAdmob>(game);
        Single<PurchaseInappHandler>(game);
        PackAPI api = Single<PackAPI>(game);
        Single<Test>(game);
        Single<ParentCheckCollider>(game).gameObject.AddComponent<BoxCollider>();
        FollowPlayer cam = Single<FollowPlayer>(game);
        cam.gameObject.name = "Camera";
        cam.gameObject.tag = "MainCamera";
        cam.gameObject.AddComponent<Camera>();
        cam.gameObject.AddComponent<CameraShake>();
        Engine.RegisterResource("VehicleAudio", Prefab(VehicleAudio()));
        // The arrow is a small box with no rigidbody, carrying audio. It is made a prefab, and its
        // Arrow component is kept.
        arrow = Prefab(Audio(Solid<Arrow>("Arrow", null, Vector3.one * 0.2f, false).gameObject)).GetComponent<Arrow>();

        GameObject ui = new GameObject("UI");
        // Each UI class gets its own child under UI and is registered in singles, so fields of
        // these types receive these instances.
        foreach (Type t in new[] { typeof(MenuUI), typeof(IngameUI), typeof(EndgameUI), typeof(ConfirmShopUI), typeof(ShopCoinUI), typeof(BundleUI), typeof(OnlineReward), typeof(ScoreUI), typeof(LanguageController), typeof(ShowFPS) })
        {
            GameObject g = new GameObject(t.Name);
            g.transform.SetParent(ui.transform);
            singles[t] = g.AddComponent(t);
        }
        ((IngameUI)singles[typeof(IngameUI)]).maskProp = 1 << ObstacleLayer;
        api.menuUI = (MenuUI)singles[typeof(MenuUI)];
        api.shopCoinUI = (ShopCoinUI)singles[typeof(ShopCoinUI)];

        // Table entries for which the lambda returns null are skipped: vehicle id 0 and negative
        // prop ids. So a pool can be shorter than its table.
        gc.DollPool = Pool("characters", item => Doll(item["id"].AsInt));
        gc.VehiclePool = Pool("vehicles", item => item["id"].AsInt == 0 ? null : Vehicle(item["id"].AsInt));
        gc.ListMap = Pool("levels", item => Map(item["id"].AsInt));
        gc.ListProp = Pool("props", item => item["id"].AsInt < 0 ? null : Prop(item["id"].AsInt, item["kind"]));
        gc.uis = ui;
        // These fields are set before Fill runs, so Fill sees them as non-null and leaves them
        // alone. ScoreData must exist here so that placedIn can put lbScore under it.
        gc.ScoreData = Child("ScoreData", singles[typeof(ScoreUI)].transform).gameObject;
        gc.gridHud = Child("HUD", ui.transform).gameObject.AddComponent<UIGrid>();
        gc.bgMusic = Child("Music", game.transform).gameObject.AddComponent<AudioSource>();
        gc.steerRot = Child("SteerRotation", game.transform).gameObject.AddComponent<TweenRotation>();
        // The steering tween swings from -60 to 60 degrees about Y over 2 seconds, and it starts
        // inactive.
        gc.steerRot.from = new Vector3(0, -60, 0);
        gc.steerRot.to = new Vector3(0, 60, 0);
        gc.steerRot.duration = 2;
        gc.steerRot.gameObject.SetActive(false);
        // Each singleton is filled at depth 0, under its own object.
        foreach (Component c in new List<Component>(singles.Values))
        {
            Fill(c, c.transform, 0);
        }
        ShopCoinUI shop = (ShopCoinUI)singles[typeof(ShopCoinUI)];
        shop.packs = new ShopCoinItem[4];
        for (int i = 0; i < 4; i++)
        {
            // The packs go under the thisUI child that Fill made for the shop, so this must come
            // after the Fill loop. At depth 1 their GameObject fields become blank sprites.
            shop.packs[i] = Child("pack", shop.transform.Find("thisUI")).gameObject.AddComponent<ShopCoinItem>();
            shop.packs[i].id = i;
            Fill(shop.packs[i], shop.packs[i].transform, 1);
        }
        OnlineReward online = (OnlineReward)singles[typeof(OnlineReward)];
        online.listItem = new OnlineItem[6];
        for (int i = 0; i < 6; i++)
        {
            // online.dialog was created by Fill above, and the six items are placed in it.
            online.listItem[i] = Child("item", online.dialog.transform).gameObject.AddComponent<OnlineItem>();
            Fill(online.listItem[i], online.listItem[i].transform, 1);
        }
        // Starts the scene in script order, with the three listed types first.
        Engine.StartScene(typeof(GameData), typeof(GameConfig), typeof(GameplayController));
        return gc;
    }

    static T Single<T>(GameObject parent) where T : Component
    {
        T c = Child(typeof(T).Name, parent.transform).gameObject.AddComponent<T>();
        singles[typeof(T)] = c;
        return c;
    }

    static Transform Child(string name, Transform parent)
    {
        Transform t = new GameObject(name).transform;
        // Passing false keeps the child at zero local offset; a null parent makes the object a
        // root.
        t.SetParent(parent, false);
        return t;
    }

    static JSONArray Table(string name)
    {
        return JSONNode.Parse(Resources.Load<TextAsset>(name).text).AsArray;
    }

    static T[] Pool<T>(string table, Func<JSONNode, T> make) where T : Component
    {
        List<T> list = new List<T>();
        foreach (JSONNode item in Table(table))
        {
            T c = make(item);
            if (c != null)
            {
                // Each made object becomes a prefab, and its component is fetched again from the
                // prefab's object.
                list.Add(Prefab(c.gameObject).GetComponent<T>());
            }
        }
        return list.ToArray();
    }

    static GameObject Prefab(GameObject go)
    {
        Engine.MakePrefab(go);
        return go;
    }

    /// <summary>
    /// The generic filler: every empty serialized reference gets the scene's one object of its
    /// type, a prefab for item and particle fields, or else a new child made for it.
    /// </summary>
    static void Fill(Component c, Transform under, int depth)
    {
        // For a GameUI, thisUI is set first and becomes the parent for the other fields. Only
        // MenuUI, IngameUI and EndgameUI start visible. The ?? keeps the old parent if Set returns
        // no Transform.
        if (c is GameUI)
        {
            under = Set(c, typeof(GameUI).GetField("thisUI", BindingFlags.Instance | BindingFlags.NonPublic), under, 0) as Transform ?? under;
            under.gameObject.SetActive(c is MenuUI || c is IngameUI || c is EndgameUI);
        }
        // Walks from the concrete class up through its bases, stopping at MonoBehaviour or at any
        // type in a namespace. Only the game's own classes are filled, and DeclaredOnly visits
        // each field once.
        for (Type t = c.GetType(); t.Namespace == null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Only public or [SerializeField] fields that are still null get a value. Fields
                // set earlier in Build are kept, and value-type fields are never null, so they are
                // never touched.
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(c) == null)
                {
                    Set(c, f, under, depth);
                }
            }
        }
    }

    static Component Set(Component c, FieldInfo f, Transform under, int depth)
    {
        Type type = f.FieldType;
        Component value = null;
        // For example, grShop under a ShopCoinUI's thisUI goes to its MenuLevel child if one
        // exists, and otherwise stays under thisUI.
        Transform parent = !placedIn.ContainsKey(f.Name) ? under : placedIn[f.Name] == ".." ? under.parent : under.Find(placedIn[f.Name]) ?? under;
        if (type == typeof(AudioClip))
        {
            // Each clip field gets its own empty clip named after the field, and no value is
            // returned.
            f.SetValue(c, new AudioClip { name = f.Name });
            return null;
        }
        if (type == typeof(Arrow))
        {
            value = arrow;
        }
        else if (singles.ContainsKey(type))
        {
            value = singles[type];
        }
        else if (type == typeof(GameObject) && (f.Name.EndsWith("Particle") || f.Name == "bloodyDust" || f.Name == "phaohoaObject"))
        {
            // Particle-like fields each get a fresh audio prefab. The value is its Transform, and
            // the GameObject is what gets stored below.
            value = Prefab(Audio(new GameObject(f.Name))).transform;
        }
        else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) && depth < 3)
        {
            bool item = items.Contains(type);
            if (item && prefabs.ContainsKey(type))
            {
                value = prefabs[type];
            }
            else
            {
                // A grid is wrapped in a "<field>Scroll" child with a UIScrollView; grShop, for
                // example, ends up as MenuLevel/grShopScroll/grShop.
                if (type == typeof(UIGrid))
                {
                    parent = Child(f.Name + "Scroll", parent);
                    parent.gameObject.AddComponent<UIScrollView>();
                }
                // Items are made as roots, because they become prefabs rather than scene children.
                Transform t = Child(f.Name, item ? null : parent);
                value = type == typeof(GameObject) ? t : t.gameObject.AddComponent(type);
                // GameObject fields on nested objects, and those on EndgameUI other than thisUI,
                // get a blank sprite.
                if (type == typeof(GameObject) && (depth > 0 || c is EndgameUI && f.Name != "thisUI"))
                {
                    // A marker of an item (lock, sale, in use) or an end-screen button, badge or
                    // dialog shows as a blank sprite of its name.
                    t.gameObject.AddComponent<UISprite>().spriteName = f.Name;
                }
                Extras(f.Name, value);
                if (!(value is Transform))
                {
                    // Plain GameObjects have nothing to fill. Components are filled with their own
                    // object as the parent and one level deeper.
                    Fill(value, t, depth + 1);
                }
                if (item)
                {
                    // The item becomes a prefab only after its own fields are filled, so later
                    // users share the finished object.
                    prefabs[type] = Prefab(t.gameObject).GetComponent(type);
                }
                // Fields named in closed start inactive, and every other made object starts
                // active.
                t.gameObject.SetActive(!closed.Contains(f.Name));
            }
        }
        if (value != null)
        {
            // GameObject fields are given the object, not the Transform that stands for it in
            // value.
            f.SetValue(c, type == typeof(GameObject) ? (object)value.gameObject : value);
        }
        return value;
    }

    // Components that a field's users take from the same object.
    static void Extras(string field, Component c)
    {
        GameObject g = c.gameObject;
        if (c is UIGrid)
        {
            // A grid gets a UICenterOnChild.
            g.AddComponent<UICenterOnChild>();
        }
        if (c is TweenScale)
        {
            // A TweenScale gets a UILabel.
            g.AddComponent<UILabel>();
        }
        if (field == "lbCoin")
        {
            // The coin label's text as the scene holds it, before any coins change.
            ((UILabel)c).text = "0";
        }
        // The coin and high-score labels get both tweens. This adds TweenScale without going
        // through the UILabel branch above, because that branch looks only at the component passed
        // in.
        if (field == "lbCoin" || field == "highScore")
        {
            g.AddComponent<TweenScale>();
            g.AddComponent<TweenAlpha>();
        }
    }

    /// <summary>
    /// Each sound object gets an AudioSource and a RandomAudio that holds one clip named after the
    /// object.
    /// </summary>
    static GameObject Audio(GameObject g)
    {
        g.AddComponent<AudioSource>();
        RandomAudio r = g.AddComponent<RandomAudio>();
        r.clips = new[] { new AudioClip { name = g.name } };
        r.source = g.GetComponent<AudioSource>();
        return g;
    }

    static GameObject VehicleAudio()
    {
        GameObject g = new GameObject("VehicleAudio");
        Audio(Child("Break", g.transform).gameObject);
        Audio(Child("Crash", g.transform).gameObject);
        return g;
    }

    static T Solid<T>(string name, Transform parent, Vector3 size, bool body) where T : Component
    {
        Transform t = Child(name, parent);
        t.gameObject.AddComponent<BoxCollider>().size = size;
        // Bodies start kinematic, so they don't fall until they are made non-kinematic, as
        // Doll.RemoveKinematicPart does.
        if (body)
        {
            t.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        }
        return t.gameObject.AddComponent<T>();
    }

    static Doll Doll(int id)
    {
        Doll doll = new GameObject("Doll" + id).AddComponent<Doll>();
        doll.DollID = id;
        doll.ListPart = new DollPart[partNames.Length];
        for (int i = 0; i < partNames.Length; i++)
        {
            DollPart part = Solid<DollPart>(partNames[i], doll.transform, Vector3.one * 0.4f, true);
            part.transform.localPosition = partPlaces[i];
            part._holder = doll;
            part._body = part.GetComponent<Rigidbody>();
            // Every part after the hips is jointed to the hips, which is why index 0 must be made
            // first.
            if (i > 0)
            {
                CharacterJoint joint = part.gameObject.AddComponent<CharacterJoint>();
                joint.connectedBody = doll.ListPart[0]._body;
                joint.breakForce = 3000;
            }
            doll.ListPart[i] = part;
        }
        // The hips are the root body, the spine is the aim, and the head is the first-person view.
        doll.rootRigid = doll.ListPart[0]._body;
        doll.aim = doll.ListPart[1].transform;
        doll.FirstPersonView = doll.ListPart[2].transform;
        return doll;
    }

    static Vehicle Vehicle(int id)
    {
        Vehicle v = new GameObject("Vehicle" + id).AddComponent<Vehicle>();
        v.VehicleID = id;
        v.WheelForce = 100;
        v.WheelTorque = 300;
        v.PartBreakForce = 2000;
        v.steerPos = new Vector3(0, 1, 1);
        v.fakes = new GameObject[0];
        string[] names = { "Chassis", "WheelFL", "WheelFR", "WheelBL", "WheelBR" };
        v.ListVehiclePart = new VehiclePart[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            VehiclePart part = i == 0 ? Solid<VehiclePart>(names[i], v.transform, new Vector3(1.5f, 0.5f, 2.5f), true) : Solid<VehicleWheel>(names[i], v.transform, Vector3.one * 0.5f, true);
            part.vehicle = v;
            // Index 0 is the chassis. For wheels, an odd index puts them on the left at x -0.8,
            // and i < 3 puts them at the front at z 1; WheelBL (i 3) sits at (-0.8, 0.25, -1).
            part.transform.localPosition = i == 0 ? new Vector3(0, 0.5f, 0) : new Vector3(i % 2 == 1 ? -0.8f : 0.8f, 0.25f, i < 3 ? 1 : -1);
            if (i > 0)
            {
                part.gameObject.AddComponent<HingeJoint>().connectedBody = v.ListVehiclePart[0].rigidbody;
            }
            v.ListVehiclePart[i] = part;
        }
        v.EngineRunAudio = Child("EngineAudio", v.transform).gameObject.AddComponent<EngineAudio>();
        v.EngineRunAudio.audio = v.EngineRunAudio.gameObject.AddComponent<AudioSource>();
        // The editor step that gave the vehicle prefabs their break and crash audio.
        v.AddAudioComponent();
        return v;
    }

    static Map Map(int id)
    {
        Map map = new GameObject("Map" + id).AddComponent<Map>();
        Transform t = map.transform;
        map.MapID = id;
        // Centred 25 ahead of the map's origin, and 60 wide and deep.
        map.llInspectView = new Bounds(new Vector3(0, 0, 25), new Vector3(60, 10, 60));
        map.VehicleSpawn = Child("VehicleSpawn", t);
        map.NonVehicleSpawn = Child("NonVehicleSpawn", t);
        map.OverviewAnchor = Child("OverviewAnchor", t);
        Child("View", map.OverviewAnchor).localPosition = new Vector3(0, 40, -20);
        map.CinematicView = Child("CinematicView", t);
        map.CinematicView.localPosition = new Vector3(10, 5, 10);
        GameObject ground = Solid<Ground>("Ground", t, new Vector3(200, 1, 200), false).gameObject;
        ground.tag = "Ground";
        ground.transform.localPosition = new Vector3(0, -0.5f, 0);
        map.Obstacles = new Obstacle[3];
        for (int i = 0; i < 3; i++)
        {
            map.Obstacles[i] = Solid<Obstacle>("Obstacle", t, Vector3.one * 2, false);
            map.Obstacles[i].gameObject.layer = ObstacleLayer;
            // The obstacles sit at x -6, 0, 6 and z 10, 14, 18.
            map.Obstacles[i].transform.localPosition = new Vector3(6 * (i - 1), 0, 10 + 4 * i);
        }
        Hazard("arrowlauncher", t, new Vector3(0, 0, 30));
        // Arrow rain moves further out with each map id: id 2 places it at z 50.
        Hazard("arrowrain", t, new Vector3(0, 0, 40 + 5 * id));
        Hazard("bomb", t, new Vector3(3, 0, 25));
        Hazard("bouncy", t, new Vector3(-3, 0, 25));
        Hazard("saw", t, new Vector3(0, 0, 50));
        return map;
    }

    static Prop Prop(int id, string kind)
    {
        GameObject g = new GameObject("Prop" + id);
        g.AddComponent<BoxCollider>();
        // An arrowlauncher prop is itself the launcher; every other kind gets a hazard child at
        // the prop's origin.
        Prop prop = kind == "arrowlauncher" ? Launcher(g.AddComponent<ArrowLauncher>()) : g.AddComponent<Prop>();
        if (!(prop is ArrowLauncher))
        {
            Hazard(kind, g.transform, Vector3.zero);
        }
        prop.PropID = id;
        return prop;
    }

    static ArrowLauncher Launcher(ArrowLauncher launcher)
    {
        // The launcher's 8-unit box is a trigger.
        launcher.GetComponent<BoxCollider>().size = Vector3.one * 8;
        launcher.GetComponent<BoxCollider>().isTrigger = true;
        launcher.ArrowPrefab = arrow;
        launcher.Shooter = Child("Shooter", launcher.transform);
        launcher.Barrel = Child("Barrel", launcher.Shooter);
        return launcher;
    }

    static Component Hazard(string kind, Transform parent, Vector3 place)
    {
        Component h = null;
        switch (kind)
        {
            case "arrowlauncher":
                h = Launcher(Solid<ArrowLauncher>("ArrowLauncher", parent, Vector3.one, false));
                break;
            case "arrowrain":
                h = Solid<ArrowRain>("ArrowRain", parent, Vector3.one * 8, false);
                h.GetComponent<BoxCollider>().isTrigger = true;
                ((ArrowRain)h).ArrowPrefab = arrow;
                break;
            case "bomb":
                h = Solid<Bomb>("Bomb", parent, Vector3.one, true);
                Child("Crate", h.transform);
                Audio(h.gameObject);
                break;
            case "bouncy":
                h = Solid<Bouncy>("Bouncy", parent, new Vector3(3, 0.5f, 3), false);
                Audio(h.gameObject);
                break;
            case "saw":
                h = Solid<Saw>("Saw", parent, new Vector3(2, 2, 0.2f), false);
                break;
        }
        // A kind that matches no case leaves h null.
        h.transform.localPosition = place;
        return h;
    }
}
