/*
 * Draws the smoothed frame time and frame rate as a label in the top-left corner.
 */
using UnityEngine;

public class ShowFPS : MonoBehaviour
{
	private float deltaTime;
	
	void Update()
	{
		// Moves a tenth of the way toward each unscaled frame time, so time scale does not affect
		// it. For example, 0.020 with a 0.010 frame becomes 0.019.
		deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
	}
	
	void OnGUI()
	{
		int width = Screen.width, height = Screen.height;
		
		GUIStyle style = new GUIStyle();
		
		Rect rect = new Rect(0, 0, width, height * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
		// Text height is 2% of the screen height, so 1080 px gives 21 after integer division.
		style.fontSize = height * 2 / 100;
		style.normal.textColor = new Color (0.0f, 0.0f, 0.5f, 1.0f);
		float msec = deltaTime * 1000.0f;
		float fps = 1.0f / deltaTime;
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
		GUI.Label(rect, text, style);
	}
}
