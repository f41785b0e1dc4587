using System;
using System.Collections.Generic;
using System.Globalization;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The data tables, the language pack and the saved progress. Everything saved goes through
/// PlayerPrefs; lists are stored comma-separated, dates as yyyyMMdd.
/// </summary>
public class GameData : MonoBehaviour
{
    public static GameData Instance;

    public event Action<int> OnChangeCoin;

    // Position = id for maps, characters and vehicles.
    public List<JSONNode> ListMap, ListCharacter, ListVehicle, ListProp, DailyBonus, itemsCoin;
    public JSONNode usingLangPack;
    JSONNode poses;

    public float VOLUME_3D_MULTIPLIER = 1f;
    public float lastgoal;
    public string const_language_vid = "Video: ";
    public string const_language_dolar = "Dollar: ";
    public string vehicleSpritePrefix = "v";

    void Awake()
    {
        Instance = this;
        ListMap = LoadList("levels");
        ListCharacter = LoadList("characters");
        ListVehicle = LoadList("vehicles");
        ListProp = LoadList("props");
        DailyBonus = LoadList("dailybonus");
        itemsCoin = LoadList("coinpacks");
        poses = Load("poses");
        usingLangPack = Load("lang_en");
    }

    static JSONNode Load(string name)
    {
        return JSONNode.Parse(Resources.Load<TextAsset>(name).text);
    }

    static List<JSONNode> LoadList(string name)
    {
        JSONNode node = Load(name);
        var list = new List<JSONNode>();
        for (int i = 0; i < node.Count; i++)
        {
            list.Add(node[i]);
        }
        return list;
    }

    public int Coin
    {
        get { return PlayerPrefs.GetInt("coin", 0); }
        set
        {
            PlayerPrefs.SetInt("coin", value);
            if (OnChangeCoin != null)
            {
                OnChangeCoin(value);
            }
        }
    }

    // Each getter returns a fresh list; callers change it and assign it back.
    public List<string> listLockGear
    {
        get { return new List<string>(Split(PlayerPrefs.GetString("listlockgear", "0:0"), ',')); }
        set { PlayerPrefs.SetString("listlockgear", string.Join(",", value)); }
    }

    public List<int> unlockCharacter { get { return GetInts("unlockcharacter", "0"); } set { SetInts("unlockcharacter", value); } }
    public List<int> unlockVehicle { get { return GetInts("unlockvehicle", "0"); } set { SetInts("unlockvehicle", value); } }
    public List<int> unlockProp { get { return GetInts("unlockprop", ""); } set { SetInts("unlockprop", value); } }
    public List<int> buycoinforthefirsttime { get { return GetInts("buycoinforthefirsttime", ""); } set { SetInts("buycoinforthefirsttime", value); } }

    static string[] Split(string s, char c)
    {
        return s.Split(new[] { c }, StringSplitOptions.RemoveEmptyEntries);
    }

    static List<int> GetInts(string key, string def)
    {
        var list = new List<int>();
        foreach (string s in Split(PlayerPrefs.GetString(key, def), ','))
        {
            list.Add(int.Parse(s));
        }
        return list;
    }

    static void SetInts(string key, List<int> list)
    {
        PlayerPrefs.SetString(key, string.Join(",", list));
    }

    public bool checkHasMap(int id)
    {
        return listLockGear.Contains(id + ":0");
    }

    /// <summary>
    /// Character ids below 0 are always owned.
    /// </summary>
    public bool checkHasDoll(int id)
    {
        return id < 0 || unlockCharacter.Contains(id);
    }

    /// <summary>
    /// Vehicle 0 is on foot and always owned.
    /// </summary>
    public bool checkHasVehicle(int id)
    {
        return id == 0 || unlockVehicle.Contains(id);
    }

    /// <summary>
    /// Prop -1 is "no prop" and always owned.
    /// </summary>
    public bool checkHasProp(int id)
    {
        return id == -1 || unlockProp.Contains(id);
    }

    public string getLevelName(int id) { return ListMap[id]["name"].Value; }
    public string getStickName(int id) { return ListCharacter[id]["name"].Value; }
    public string getVehicleName(int id) { return ListVehicle[id]["name"].Value; }

    public int getMapBest(int mapId)
    {
        return PlayerPrefs.GetInt("mapbest" + mapId, 0);
    }

    /// <summary>
    /// Saves the score only when it beats the best; returns true then.
    /// </summary>
    public bool SaveMapBest(int mapId, int score)
    {
        if (score <= getMapBest(mapId))
        {
            return false;
        }
        PlayerPrefs.SetInt("mapbest" + mapId, score);
        return true;
    }

    // Goal chain state: goalid 1..12 (GOALTYPE), progressstep = reward multiplier, instantGoal 1 = instant.
    public byte goalid { get { return (byte)PlayerPrefs.GetInt("goalid", 1); } set { PlayerPrefs.SetInt("goalid", value); } }
    public int progressstep { get { return PlayerPrefs.GetInt("progressstep", 0); } set { PlayerPrefs.SetInt("progressstep", value); } }
    public byte instantGoal { get { return (byte)PlayerPrefs.GetInt("isreskipset", 0); } set { PlayerPrefs.SetInt("isreskipset", value); } }

    public float goalProgress { get { return PlayerPrefs.GetFloat("apk", 0f); } set { PlayerPrefs.SetFloat("apk", value); } }

    /// <summary>
    /// Adds to today's count of a daily goal, saved as "yyyyMMdd:count" under "dailygoal" + goal;
    /// a new day starts from 0. Returns the new count.
    /// </summary>
    public int AddDailyGoal(DAILYGOAL goal, int amount)
    {
        string key = "dailygoal" + goal, today = DateTime.Today.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        string[] saved = PlayerPrefs.GetString(key, today + ":0").Split(':');
        int count = (saved[0] == today ? int.Parse(saved[1]) : 0) + amount;
        PlayerPrefs.SetString(key, today + ":" + count);
        return count;
    }

    public JSONArray GetPoseData(int vehicleId)
    {
        return (JSONArray)poses[vehicleId.ToString()];
    }

    // Day markers: the last day handled (date only); the default is before any real day.
    public static DateTime discountDate { get { return GetDate("dategetendlesssmap"); } set { SetDate("dategetendlesssmap", value); } }
    public static DateTime currentTimeDailyBonus { get { return GetDate("currenttimedailybonus"); } set { SetDate("currenttimedailybonus", value); } }
    public static DateTime bundleDate { get { return GetDate("currenttimeendlesssbundle"); } set { SetDate("currenttimeendlesssbundle", value); } }

    static DateTime GetDate(string key)
    {
        return DateTime.ParseExact(PlayerPrefs.GetString(key, "20000101"), "yyyyMMdd", CultureInfo.InvariantCulture);
    }

    static void SetDate(string key, DateTime value)
    {
        PlayerPrefs.SetString(key, value.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
    }

    // Discount offers "id:percent" for characters, maps and vehicles.
    public static string CharacterSale { get { return PlayerPrefs.GetString("erefreeidneedhas", "-1:0"); } set { PlayerPrefs.SetString("erefreeidneedhas", value); } }
    public static string MapSale { get { return PlayerPrefs.GetString("srefreeidneedhas", "-1:0"); } set { PlayerPrefs.SetString("srefreeidneedhas", value); } }
    public static string VehicleSale { get { return PlayerPrefs.GetString("vrefreeidneedhas", "-1:0"); } set { PlayerPrefs.SetString("vrefreeidneedhas", value); } }

    /// <summary>
    /// The day's bundle "map:char:vehicle:flag"; flag 0 means it may be shown.
    /// </summary>
    public static string endlessMapBundle { get { return PlayerPrefs.GetString("endlessmapbundle", "-1:-1:-1:1"); } set { PlayerPrefs.SetString("endlessmapbundle", value); } }

    /// <summary>
    /// Index of the last collected daily bonus day; -1 so the first one is day 0.
    /// </summary>
    public static int currentDayDailyBonus { get { return PlayerPrefs.GetInt("currentdaydailybonus", -1); } set { PlayerPrefs.SetInt("currentdaydailybonus", value); } }
}
