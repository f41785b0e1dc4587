/*
 * Shows the daily sale bundle: Show titles the panel, fills the map, character and vehicle slots
 * through SetSlot, then shows the panel. Each slot gets its name from a lookup by id and its
 * sprite from a prefix plus that id.
 */
using UnityEngine;

/// <summary>
/// The daily sale bundle: an offered level, character and vehicle. An id of -1 (nothing left to
/// offer) hides that slot.
/// </summary>
public class BundleUI : GameUI
{
    [SerializeField]
    UILabel lbBundle;
    [SerializeField]
    GameObject mapSlot, charSlot, vehicleSlot;
    [SerializeField]
    UILabel lbMap, lbChar, lbVehicle;
    [SerializeField]
    UISprite sprMap, sprChar, sprVehicle;

    public void Show(int bundleId, int mapId, int charId, int vehicleId, bool shopButton = false)
    {
        lbBundle.text = "Bundle " + bundleId;
        SetSlot(mapSlot, lbMap, sprMap, mapId, "map", GameData.Instance.getLevelName);
        SetSlot(charSlot, lbChar, sprChar, charId, "char", GameData.Instance.getStickName);
        SetSlot(vehicleSlot, lbVehicle, sprVehicle, vehicleId, GameData.Instance.vehicleSpritePrefix, GameData.Instance.getVehicleName);
        this.Show();
    }

    void SetSlot(GameObject slot, UILabel lb, UISprite spr, int id, string sprite, System.Func<int, string> getName)
    {
        // A slot reused with id -1 after an earlier offer is hidden again here, before the early
        // return.
        slot.SetActive(id != -1);
        if (id == -1)
            return;
        lb.text = getName(id);
        // For example, prefix "char" with id 3 gives sprite "char3".
        spr.spriteName = sprite + id;
        spr.MakePixelPerfect();
    }
}
