/*
 * Base for screens that show and hide by toggling their thisUI object.
 */
using UnityEngine;

public class GameUI : MonoBehaviour {
	[SerializeField]
	protected GameObject thisUI;
	public void Show()
	{
		thisUI.SetActive(true);
	}

	public void Hide()
	{
		thisUI.SetActive(false);
	}
}
