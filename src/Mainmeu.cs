/*
 * Draws a main menu of three image buttons near the screen's bottom: one loads the training scene,
 * the other two open store pages. Pressing start sets a flag that makes later GUI passes cover the
 * screen with a black texture and a centered image. An interstitial ad loads at start, and Escape
 * quits.
 */
using UnityEngine;

public class Mainmeu : MonoBehaviour {
	public GUISkin skin; 
	public Texture2D Startb;
	public Texture2D Rateb;
	public Texture2D Moreb;
	public Texture2D backgroundBlack;
	public Texture2D backgroundText;
	bool click = false;
	// Use this for initialization
	void Start () {
		AdmobAd.Instance().LoadInterstitialAd(false);
	}
	    
	public void OnGUI () {
		if (skin) {
			GUI.skin = skin;
			skin.button.fontSize = Screen.height / 20;
		}
		GUI.depth = 10;
		// Integer math: on 1920x1080 this is a 480x96 button at x 720, y 1080/9*7 = 840; the other
		// buttons share its size and row.
		if (GUI.Button (new Rect (
						Screen.width / 2 - (Screen.width / 8), 
						Screen.height / 9 * 7 , 
						Screen.width / 4, 
						Screen.width / 20), Startb)) {
			// Never reset, so the overlay below keeps being drawn.
			click =true;
			Application.LoadLevel("DeserSceneTraining");
		}
		if (GUI.Button (new Rect (
						Screen.width / 12 * 8, 
						Screen.height / 9 * 7 , 
						Screen.width / 4, 
						Screen.width / 20),Moreb)) {
			Application.OpenURL("market://search?q=pub:Misavel Games");
		}
		if (GUI.Button (new Rect (
						Screen.width / 12, 
						Screen.height / 9 * 7, 
						Screen.width / 4, 
						Screen.width / 20),Rateb)) {
			Application.OpenURL("market://details?id=com.misavel.tank.simulator.pro");
		}
		if (click) {	
			Graphics.DrawTexture(new Rect (0,
			                               0,
			                               Screen.width,
			                               Screen.height),backgroundBlack);
			GUI.DrawTexture(new Rect (Screen.width / 2 - (Screen.width / 8), 
			                     Screen.height / 2 - (Screen.height / 12), 
			                     Screen.width / 4, 
			                     Screen.height/6), backgroundText, ScaleMode.StretchToFill, true, 1);
		}
	}

	
	void Update (){
		if (Input.GetKeyDown(KeyCode.Escape)) {
			    Application.Quit();
		}
	}
}
