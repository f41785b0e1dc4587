/// <summary>
/// Shared enums for the game's play states, score kinds, shop tabs, vehicles, camera modes, goal
/// kinds, reward slots and daily goals, plus GlobalVariable, a set of static, writable fields for
/// ad unit ids, a test switch and the feed address. ShowAdmob reads the ad fields when it requests
/// its banner, interstitial and rewarded ads, and ShopCoinUI counts coin purchases under
/// DAILYGOAL.BUYCOIN.
/// </summary>
public enum GAMEPLAYSTATE
{
    MENU = -1,
    READY = 0,
    OBSTACLE = 1,
    OVERVIEW = 2,
    STEERING = 3,
    SIMULATING = 4,
    ENDGAME = 5
}

public enum SCORETYPE
{
    DAMAGE = 0,
    BREAK,
    AIR,
    TEAR,
    FLIP,
    VEHICLE
}

public enum SHOPTYPE 
{ 
    LEVEL = 0, 
    CHARACTER, 
    VEHICLE,
    PROP
}

public enum VEHICLETYPE
{
    NOVEHICLE = 0,
    WHEELCHAIR,
    BED,
    TABLE,
    SHOPCART,
    TRUCK,
    TUKTUK,
    SCOOTER,
    MOTOBIKE,
    TROLLEY,
    ROLLER,
    CRANE,
}

public enum CAMERAFOLLOWTYPE
{
    /// <summary>
    /// Both overview modes use negative values, so STICKMAN is the zero value.
    /// </summary>
    MAPOVERVIEW = -2,
    OBSTACLES=-1,
    STICKMAN = 0,
    FIRSTPERSON = 1,
    CINEMATIC = 2
}
/// <summary>
/// Numbering starts at 1 here, so SCORE is 1 and METER is 12, and no member has the value 0.
/// </summary>
public enum GOALTYPE
{
    SCORE = 1,
    BONE,
    FLIP,
    AIR,
    VEHICLEPART,
    WITHOUTVEHICLE,
    VELOCITY,
    TNT,
    ARROW,
    SAW,
    ALIVE,
    METER
}
public enum SLOT_TYPE
{
    COIN=0,
    CHARACTER,
    VEHICLE,
    PROP,
    MAP,
}
public enum DAILYGOAL
{
    BREAKBONE = 0,
    MAKEFLIP,
    HOLDAIR,
    BREAKVEHICLE,
    USEPROP,
    EXPLODETNT,
    HITARROW,
    HITSAW,
    UNLOCKMAP,
    BUYCOIN,
}

/// <summary>
/// Ad unit ids (Google's sample test units) and the server feed address.
/// </summary>
public static class GlobalVariable
{
    /// <summary>
    /// ShowAdmob builds its bottom banner from this id.
    /// </summary>
    public static string BANNER_ADS = "ca-app-pub-3940256099942544/6300978111";
    public static string testinter = "ca-app-pub-3940256099942544/1033173712";
    public static string OVER_ADS = "ca-app-pub-3940256099942544/1033173712";
    public static string REWARD_ADS = "ca-app-pub-3940256099942544/5224354917";
    /// <summary>
    /// While true, ShowAdmob.RequestInterstitial loads from testinter instead of OVER_ADS.
    /// </summary>
    public static bool testads = true;
    // The host points this at a local file.
    public static string FEED_URL = "http://localhost/feed.json";
}
