/*
 * Sets up a round in the driving scene. Start shows the limo picked by the "Auto" preference,
 * moves it to one of three random spawn points, turns on a random pickup stop and points the
 * LookTar arrow at it. Once a passenger is picked up, ParkingManager calls Set_Drop_Stop, which
 * turns on a random drop stop and points the arrow there instead. The pause, continue, restart and
 * menu buttons set Time.timeScale and the "pausemenu" flag together, and load scenes directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;


public class GameManager : MonoBehaviour {

	public GameObject _Pickup_Stops;
	public AudioClip horn;
	public GameObject _Drop_Stops;

	private int _Station_Pickup_Index =0;
	private int _Station_Drop_Index =0;
	
	public GameObject _Pause_Screen;

	public GameObject Loading;
	public TimeScript StopTime;

	public GameObject _Limos;
	int location = 0;

	/// <summary>
	/// Sets pausemenu back to 0 as the scene starts, so a 1 left by _Pause or _Restart in an
	/// earlier scene does not carry over.
	/// </summary>
	void Awake(){
		PlayerPrefs.SetInt ("pausemenu", 0);
		
	}
	// Use this for initialization
	void Start () {

		AdsManager.ShowGameStateAd(eGameStates.MAINMENU);

		// The "Auto" value saved by the garage picks which child of _Limos is shown, so it must be
		// below that object's child count.
		_Limos.transform.GetChild (PlayerPrefs.GetInt ("Auto")).gameObject.SetActive (true);
		StopTime = FindObjectOfType<TimeScript> ();
		
		// The outcome stays empty until LimitOut writes "Crashed" or ParkingManager writes
		// "MissionCompleted".
		PlayerPrefs.SetString("GameOver",string.Empty);
		PlayerPrefs.SetFloat("race",0);
		Random.seed = Random.Range(15,255);
		// The integer Range leaves out its upper bound, so the index is 0 to 9 and _Pickup_Stops
		// needs at least ten children.
		_Station_Pickup_Index = Random.Range(0,10);
		_Pickup_Stops.transform.GetChild(_Station_Pickup_Index).gameObject.SetActive(true);
		FindObjectOfType<LookTar>()._Tar = _Pickup_Stops.transform.GetChild(_Station_Pickup_Index).GetChild(3);
		// This gives 3, 4 or 5, and the active limo copies the position and rotation of that
		// child.
		location = Random.Range(3,6);
		_Limos.transform.GetChild (PlayerPrefs.GetInt ("Auto")).position = _Limos.transform.GetChild (location).position;
		_Limos.transform.GetChild (PlayerPrefs.GetInt ("Auto")).rotation = _Limos.transform.GetChild (location).rotation;

	}
	
	public void Set_Drop_Stop()
	{
		Random.seed = Random.Range(15,255);
		// This only gives 0 or 1, so only the first two drop stops are ever chosen.
		_Station_Drop_Index = Random.Range(0,2);
		_Drop_Stops.transform.GetChild(_Station_Drop_Index).gameObject.SetActive(true);
		FindObjectOfType<LookTar>()._Tar = _Drop_Stops.transform.GetChild(_Station_Drop_Index).GetChild(4);
	}
	
	/// <summary>
	/// ShowAd waits using yield return null, which still runs every frame while timeScale is 0.
	/// </summary>
	public void _Pause(){
		StartCoroutine(ShowAd());
		Time.timeScale =0;
		PlayerPrefs.SetInt("pausemenu",1);
		_Pause_Screen.SetActive(true);
	}
	
	public void _Continue(){
		
		Time.timeScale = 1;
		PlayerPrefs.SetInt("pausemenu",0);
		_Pause_Screen.SetActive(false);
	}
	
	public void _Restart(){
		// Time.timeScale is global and stays the same across scene loads, so it is reset first to
		// keep the next scene from starting frozen.
		Time.timeScale = 1;
		PlayerPrefs.SetInt("pausemenu",1);
		Loading.SetActive(true);
		SceneManager.LoadScene("temp");
	}
	
	public void _Menu(){
		Time.timeScale = 1;
		Loading.SetActive (true);
		SceneManager.LoadScene ("Menu");
	}

	IEnumerator Load_Menu(){
		yield return SceneManager.LoadSceneAsync ("Menu");
	}

	IEnumerator Load_Restart(){
		yield return SceneManager.LoadSceneAsync ("Episode1");
	}

	public void Horn(){
		AudioSource.PlayClipAtPoint (horn, transform.position);
	}

	/// <summary>
	/// Checks once per frame until an ad is ready, then shows one ad.
	/// </summary>
	IEnumerator ShowAd(){
		while(!Advertisement.isReady()){
			yield return null;
		}
		
		Advertisement.Show();
	}
}
