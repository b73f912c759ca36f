/*
 * Runs the episode selection screen. It makes sure at least one episode is unlocked and enables
 * that many buttons, counting from the first child. When a button is clicked, its name is turned
 * into an episode number, saved as CurrentEpisode, and the "temp" scene is loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelectionManager : MonoBehaviour {
	public GameObject _Loading;
	public GameObject _Episode_Container;

	// Use this for initialization
	void Start () {
		AdsManager.ShowGameStateAd(eGameStates.GAMEPLAY);
				

		// A missing key reads as 0 on first launch, so it is raised to 1 to enable the first
		// button.
		if (PlayerPrefs.GetInt ("UnlockedEpisodes") == 0)
			PlayerPrefs.SetInt ("UnlockedEpisodes", 1);

		Set_Episodes_Interactable ();
	}

	public void Set_Episodes_Interactable(){
		// UnlockedEpisodes must not be more than the container's child count.
		for (int i=0; i< PlayerPrefs.GetInt("UnlockedEpisodes"); i++) {
			_Episode_Container.transform.GetChild(i).GetComponent<Button>().interactable = true;
		}
	}

	public void Back(){
		_Loading.SetActive (true);
		SceneManager.LoadScene("Garage");
	}

	public void Load_Episode_Clicked(string Episode_Name){
		_Loading.SetActive (true);
		// Checks if the name contains each number in turn, and the last match wins. For example,
		// "Episode12" contains 1, 2 and 12, so CurrentEpisode becomes 12. If no number matches,
		// the saved value stays the same.
		for(int i=1; i<=_Episode_Container.transform.childCount;i++){
			if (Episode_Name.Contains (i.ToString ())) {
				PlayerPrefs.SetInt("CurrentEpisode", i);
			}
		}

		SceneManager.LoadScene("temp");
	}

	IEnumerator Load_Episode ()
	{
		yield return SceneManager.LoadSceneAsync("Episode1");
	}

	IEnumerator Load_Garage ()
	{
		yield return SceneManager.LoadSceneAsync("Garage");
	}
}
