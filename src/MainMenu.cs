/*
 * Draws the main menu with Unity's immediate-mode GUI: a title image and quit, start, more-games
 * and rate buttons on the right, and three promoted game buttons on the left. Every button except
 * quit first shows an interstitial through the AdmobManager component on the same GameObject. It
 * then loads the Level scene or opens a store page.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour {

	private AdmobManager AdMob;

	public Texture2D quit;
	public Texture2D START;
	public Texture2D NAME;
	public Texture2D MORE;
	public Texture2D RATE;
	public Texture2D GAME1;
	public Texture2D GAME2;
	public Texture2D GAME3;
	public Texture2D HOTGAMES;

	/// <summary>
	/// Looks up AdmobManager once. OnGUI calls it with no null check, so the component has to be on
	/// this GameObject.
	/// </summary>
	void Start () {
		if (AdMob == null)
		{
			AdMob = this.gameObject.GetComponent<AdmobManager>();
		}
	}

	
	void Update () {
	
	}

	/// <summary>
	/// Rectangles are fractions of the screen size, so the layout scales with resolution; START,
	/// for example, spans 40% of the width starting at 60%.
	/// </summary>
	void OnGUI() {
		GUI.DrawTexture(new Rect(Screen.width*0.6f,Screen.height*0.2f,Screen.width*0.4f,Screen.height*0.15f),NAME);

		if(GUI.Button(new Rect(Screen.width*0.8f,Screen.height*0f,Screen.width*0.2f,Screen.height*0.1f),quit,"Q U I T   G A M E"))
		{

			//quit game
			StartCoroutine(waitToQuit());
		}

		if(GUI.Button(new Rect(Screen.width*0.6f,Screen.height*0.4f,Screen.width*0.4f,Screen.height*0.15f),START,"S T A R T   G A M E"))
		{
			AdMob.ShowInterstitialAd();
			Application.LoadLevel("Level");
		}
		if(GUI.Button(new Rect(Screen.width*0.6f,Screen.height*0.6f,Screen.width*0.4f,Screen.height*0.15f),MORE,"M O R E   G A M E"))
		{
			AdMob.ShowInterstitialAd();
			Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
		}
		if(GUI.Button(new Rect(Screen.width*0.6f,Screen.height*0.8f,Screen.width*0.4f,Screen.height*0.15f),RATE,"R A T E   G A M E"))
		{
			AdMob.ShowInterstitialAd();
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app1");
		}


		//SIDE CHOICE
		GUI.DrawTexture(new Rect(Screen.width*0.05f,Screen.height*0.15f,Screen.width*0.12f,Screen.height*0.065f),HOTGAMES);
		if(GUI.Button(new Rect(Screen.width*0.05f,Screen.height*0.25f,Screen.width*0.2f,Screen.height*0.2f),GAME1,"label"))
		{
			AdMob.ShowInterstitialAd();
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app2");
		}
		if(GUI.Button(new Rect(Screen.width*0.05f,Screen.height*0.46f,Screen.width*0.2f,Screen.height*0.2f),GAME2,"label"))
		{
			AdMob.ShowInterstitialAd();
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app3");
		}
		if(GUI.Button(new Rect(Screen.width*0.05f,Screen.height*0.67f,Screen.width*0.2f,Screen.height*0.2f),GAME3,"label"))
		{
			AdMob.ShowInterstitialAd();
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app4");
		}

	}

	/// <summary>
	/// Delays Application.Quit by one second of scaled game time after the quit button is pressed.
	/// </summary>
	IEnumerator waitToQuit() {
		yield return new WaitForSeconds (1);
		Application.Quit ();
	}

}
