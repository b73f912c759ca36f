/*
 * Shows the results after a round. Start reads the "GameOver" outcome, shows the completed or
 * failed panel, unlocks one more episode when needed, and fills in the earnings text from saved
 * preferences. The buttons load the menu or the "temp" scene. _Next_Episode increases
 * CurrentEpisode by one before loading.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour {
	public GameObject Loading;
	public Button Next;

	public Text _Total_Earning;
	public Text Earning;
	public GameObject _Episode_Completed;
	public GameObject _Episode_Failed;

	void Awake(){
		
	}

	// Use this for initialization
	void Start () {
		StartCoroutine(ShowAd());
		if (PlayerPrefs.GetString ("GameOver") == "MissionCompleted") {
			_Episode_Completed.SetActive (true);
			// Unlocks only when the finished episode is the newest one unlocked, up to 20
			// episodes. For example, Unlocked 3 and Current 3 becomes Unlocked 4, while replaying
			// episode 2 unlocks nothing.
			if (PlayerPrefs.GetInt ("UnlockedEpisodes") == PlayerPrefs.GetInt ("CurrentEpisode") && PlayerPrefs.GetInt ("UnlockedEpisodes") < 20) {
				PlayerPrefs.SetInt ("UnlockedEpisodes", PlayerPrefs.GetInt ("UnlockedEpisodes") + 1);
				Next.interactable = true;
			}
		} else if (PlayerPrefs.GetString ("GameOver") == "Crashed") {
			_Episode_Failed.SetActive (true);
			Earning.text = "0";
		}

		// This also enables Next when replaying an earlier episode, because a later episode is
		// already unlocked.
		if (PlayerPrefs.GetInt ("UnlockedEpisodes") > PlayerPrefs.GetInt ("CurrentEpisode")) {
			Next.interactable = true;
		}
		
		_Total_Earning.text = PlayerPrefs.GetInt ("TotalEarning").ToString ();
		// A crash keeps the "0" set above. Any other outcome, including an empty one, shows the
		// saved Earning value.
		if (PlayerPrefs.GetString ("GameOver") != "Crashed")
			Earning.text = PlayerPrefs.GetInt ("Earning").ToString ();
	}

	public void Menu(){
		Loading.SetActive (true);
		SceneManager.LoadScene("Menu");
	}

	public void Restart(){
		Loading.SetActive (true);
		SceneManager.LoadScene("temp");
	}

	public void _Next_Episode(){
		Loading.SetActive (true);
		// Saved before the load, so the next scene sees the new episode number.
		PlayerPrefs.SetInt ("CurrentEpisode", PlayerPrefs.GetInt ("CurrentEpisode") + 1);
		SceneManager.LoadScene("temp");
	}

	IEnumerator Load_Episode1(){
		Application.LoadLevelAsync ("Episode1");
		yield return true;
	}
	
	IEnumerator Load_Menu(){
		Application.LoadLevelAsync ("Menu");
		yield return true;	
	}

	IEnumerator ShowAd(){
		while(!Advertisement.isReady()){
			yield return null;
		}

		Advertisement.Show();
	}
}
