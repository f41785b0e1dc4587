using UnityEngine;

/// <summary>
/// One HUD entry naming a scored type; it removes itself after 1.5 s.
/// </summary>
public class SmallHud : MonoBehaviour {
    [SerializeField]
    private UILabel lbScoreType;

    // Language keys in SCORETYPE order: DAMAGE, BREAK, AIR, TEAR, FLIP, VEHICLE.
    private static readonly string[] keys = { "damagescore", "bonebreakingscore", "airscore", "dismemberscore", "flipscore", "vehiclebreakingscore" };

    public void Set(SCORETYPE type)
    {
        lbScoreType.text = GameData.Instance.usingLangPack[keys[(int)type]];
        Destroy(gameObject, 1.5f);
    }
}
