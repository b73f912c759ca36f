/*
 * Runs the main menu. On start it asks for a gameplay-state ad and sets up Unity Ads. The buttons
 * load the garage, open an external web page, or quit the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour 
{
	public GameObject _Loading;
	// Use this for initialization
	void Start () 
	{
		AdsManager.ShowGameStateAd(eGameStates.GAMEPLAY);
		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID",false);
	}
	
	public void Play_Button()
	{
		_Loading.SetActive (true);
		SceneManager.LoadScene("Garage");
	}
	
	IEnumerator Load_Garage ()
	{
		yield return SceneManager.LoadSceneAsync("Garage");
	}
	
	public void More_Games_Button()
	{
		Application.OpenURL("http://www.games.studio.example/");
	}
	
	public void Game_Quit()
	{
		// Application.Quit does nothing in the editor and only closes a built player.
		Application.Quit();
	}
}
