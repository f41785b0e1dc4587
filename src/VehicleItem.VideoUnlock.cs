using UnityEngine;


/// <summary>
/// The rewarded-ad unlock of a vehicle tile, with ad counts stored per vehicle.
/// </summary>
public partial class VehicleItem {

	public void callsucessvideoadsunlockitem() {
		int videowatched = PlayerPrefs.GetInt(PLAYERPREFSNAME, 0);

		// Once the increment reaches price, UpdateVideoAmount unlocks the tile.
		if (videowatched >= price) {
			Unlock();
		} else {
			videowatched++;
			PlayerPrefs.SetInt(PLAYERPREFSNAME, videowatched);
			UpdateVideoAmount();
		}
	}
}
