using UnityEngine;
using SimpleJSON;
using System.Collections;

/// <summary>
/// Reads the server feed at start: today's bundle id, the discounts and the coin packs.
/// </summary>
public class PackAPI : MonoBehaviour {
	public MenuUI menuUI;
	public ShopCoinUI shopCoinUI;

	void Start () {
		StartCoroutine(LoadFeed());
	}

	IEnumerator LoadFeed() {
		WWW www = new WWW(GlobalVariable.FEED_URL);
		yield return www;
		if (www.error != null) {
			// Without the feed the game keeps the data from its own tables.
			Debug.Log("PackAPI: " + www.error);
			yield break;
		}
		JSONNode feed = JSONNode.Parse(www.text);
		menuUI.OnDoneLoadPackAPI(feed["bundle"].AsInt);
		JSONNode discount = feed["discount"];
		menuUI.OnDoneDiscountFromAPI(discount["map"].AsInt, discount["character"].AsInt, discount["vehicle"].AsInt);
		shopCoinUI.BindPackFromAPI(feed["packs"].AsArray);
	}
}
