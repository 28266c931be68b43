/*
 * Keeps a minimap render texture sized to 20% of the screen and draws the HUD. During play it
 * draws a centre divider, the minimap at bottom centre inside a 4-pixel border, and the two
 * players' chicken counts scaled from a 1920-wide layout. In any other state it shows a winner
 * screen whose buttons load "final" or "mainMenu".
 */
using UnityEngine;

class GameGUI : MonoBehaviour {

	public GUIStyle GuiStyle;
	public Camera MiniMapCamera;

	int _miniMapWidth = 0;
	int _miniMapHeight = 0;
	RenderTexture _renderTexture;

	void Update() {

		// Example: at 1920x1080 the minimap is 384x216 pixels.
		int width = (int)(Screen.width * 0.2f);
		int height = (int)(Screen.height * 0.2f);

		// The texture is rebuilt only when the screen size changes, and the old one is released
		// first so it does not linger.
		if (width != _miniMapWidth || _miniMapHeight != height) {
			if (_renderTexture != null) {
				_renderTexture.Release();
				_renderTexture = null;
			}
			_miniMapWidth = width;
			_miniMapHeight = height;
			_renderTexture = new RenderTexture(_miniMapWidth, _miniMapHeight, 24);
			MiniMapCamera.targetTexture = _renderTexture;
		}

	}

	void OnGUI() {

		if (GameController.CurrentState == GameController.State.Playing) {

			float b = 1;
			// A 2-pixel strip at the horizontal centre that runs from the top down to the
			// minimap's top edge.
			GUI.Box(new Rect(0.5f * Screen.width - b, 0 * Screen.height, 2 * b, Screen.height - _miniMapHeight), string.Empty);

			float x = (Screen.width - _miniMapWidth) * 0.5f;
			float y = Screen.height - _miniMapHeight;
			float w = _miniMapWidth;
			float h = _miniMapHeight;

			Rect border = new Rect(x - 4, y - 4, w + 8, h + 8);
			Rect background = new Rect(x, y, w, h);

			GUI.Box(border, string.Empty);
			GUI.DrawTexture(background, _renderTexture);

			// Scale factor for the count labels: 1 at 1920 wide, 0.5 at 960, where the labels
			// become 20 pixels with a 5-pixel margin.
			float f = Screen.width / 1920f;

			float cw = 40 * f;
			float ch = 40 * f;
			float o = 10 * f;

			GUI.Label(new Rect(o, o, cw, ch), GameController.PlayerMouseChickenCount.ToString(), GuiStyle);
			GUI.Label(new Rect(Screen.width - o - cw, o, cw, ch), GameController.PlayerKeyboardChickenCount.ToString(), GuiStyle);

		} else {
			// The winner is decided only by whether the mouse player still has chickens; otherwise
			// the keyboard player is named.
			bool m = GameController.PlayerMouseChickenCount > 0;
			string s = m ? "Mouse" : "Keyboard";

			float w = 300;
			float h = 50;
			float x = (Screen.width - w) * 0.5f;
			float y = (Screen.height - h) * 0.5f;

			GUI.Label(new Rect(x, y, w, h), "Winner Chicken Master\n" + s, GuiStyle);

			if (GUI.Button(new Rect(x, y + h + 30, w, 30), "Play Again", GuiStyle)) {
				Application.LoadLevel("final");
			}

			if (GUI.Button(new Rect(x, y + h + 80, w, 30), "Return to Main Menu", GuiStyle)) {
				Application.LoadLevel("mainMenu");
			}
		}
	}
}
