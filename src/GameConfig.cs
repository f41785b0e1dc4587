/*
 * Stores the player's on/off settings and chosen map, body, vehicle and pose as PlayerPrefs
 * entries, read and written on every property access with no cached copy. Awake publishes the last
 * awakened component as Instance for other scripts.
 */
using UnityEngine;

/// <summary>
/// The player's settings and current picks, saved through PlayerPrefs.
/// </summary>
public class GameConfig : MonoBehaviour
{
    /// <summary>
    /// Stays null until a GameConfig has run Awake; a later one replaces the earlier.
    /// </summary>
    public static GameConfig Instance;

    void Awake()
    {
        Instance = this;
    }

    public bool sound { get { return GetBool("sound"); } set { SetBool("sound", value); } }
    /// <summary>
    /// Keys are used exactly as spelled; renaming one makes saved values read as the default again.
    /// </summary>
    public bool vibrate { get { return GetBool("vipple"); } set { SetBool("vipple", value); } }
    public bool changeSpeed { get { return GetBool("changespped"); } set { SetBool("changespped", value); } }
    public bool isParticleEffect { get { return GetBool("isparticleeffect"); } set { SetBool("isparticleeffect", value); } }

    /// <summary>
    /// With nothing saved, each pick reads 0.
    /// </summary>
    public int MODEL_CURRENT_MAP { get { return PlayerPrefs.GetInt("model_current_map", 0); } set { PlayerPrefs.SetInt("model_current_map", value); } }
    public int MODEL_CURRENT_BODY { get { return PlayerPrefs.GetInt("model_current_body", 0); } set { PlayerPrefs.SetInt("model_current_body", value); } }
    public int MODEL_CURRENT_VEHICLE { get { return PlayerPrefs.GetInt("model_current_vehicle", 0); } set { PlayerPrefs.SetInt("model_current_vehicle", value); } }
    public int MODEL_CURRENT_POSE { get { return PlayerPrefs.GetInt("model_current_pose", 0); } set { PlayerPrefs.SetInt("model_current_pose", value); } }

    // Settings default to on.
    static bool GetBool(string key)
    {
        // An unsaved key reads 1, so every setting starts on; any stored value other than 1 reads
        // false.
        return PlayerPrefs.GetInt(key, 1) == 1;
    }

    static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}
