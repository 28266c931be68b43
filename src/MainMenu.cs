/*
 * Draws a three-button menu at 60%/30% of the screen: Play loads "final", Help has no action and
 * Exit quits.
 */
using UnityEngine;

class MainMenu : MonoBehaviour {

	public GUIStyle GuiStyle;

	void Awake() {
		// Time.timeScale carries across scene loads, so any scale left by an earlier scene is
		// reset here.
		Time.timeScale = 1;
	}

	void OnGUI() {

		float x = Screen.width * 0.6f;
		float y = Screen.height * 0.3f;

		float w = 60;
		float h = 30;
		float mg = 30;

		if (GUI.Button(new Rect(x, y, w, h), "Play", GuiStyle)) {
			Application.LoadLevel("final");
		}

		if (GUI.Button(new Rect(x, y + h + mg, w, h), "Help", GuiStyle)) {
		}

		if (GUI.Button(new Rect(x, y + 2*h + 2*mg, w, h), "Exit", GuiStyle)) {
			Application.Quit();
		}
	}
}
