using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
#if UNITY_ADS 
using UnityEngine.Advertisements;
#endif

public class Garage_Manager : MonoBehaviour 
{
	#region Private Variables		
	public GameObject cameraclose;
	public GameObject _Loading;
	[SerializeField] private int index = 0;
	
	#endregion
	
	
	#region Public Variables
	public GameObject _Buy;
	public GameObject _Next;
	public Text _TotalEarning;

	public Text _Curent_Auto_Price;

	public GameObject _Container;
	public GameObject _Specs;

	public Material _BusBodyMat;
	public Material _Mat1;
	public Material _Mat2;
	public Material _Mat3;

	#endregion
	
	void Start () 
	{
		PlayerPrefs.SetInt("AutoMobile00",1);
		PlayerPrefs.SetInt("Auto", index);
		_TotalEarning.text = PlayerPrefs.GetInt ("TotalEarning").ToString ();

		if(PlayerPrefs.GetInt("StartedFirstTime") == 0)
		{
			PlayerPrefs.SetInt("StartedFirstTime",1);
			for(int i=1;i<_Container.transform.childCount;i++)
			{
				PlayerPrefs.SetInt("Cost"+_Container.transform.GetChild(i).name, PlayerPrefs.GetInt("Cost"+_Container.transform.GetChild(i).name) +3000);
				Debug.Log (PlayerPrefs.GetInt("Cost"+_Container.transform.GetChild(i).name));
			}
		}
		Bought_Or_Not_Check ();
	}

	public void WatchThis(){
		PlayerPrefs.SetInt ("TotalEarning", PlayerPrefs.GetInt ("TotalEarning") + 500);
	}

	public void N()
	{
		if(index < _Container.transform.childCount - 1)
		{
			if(index > -1)
			{
				_Container.transform.GetChild(index).gameObject.SetActive(false);
			}
			index ++;
			_Container.transform.GetChild(index).gameObject.SetActive(true);
			Bought_Or_Not_Check();
		}
	}

	public void P()
	{
		if(index >= 1)
		{
			if(index < _Container.transform.childCount)
			{
				_Container.transform.GetChild(index).gameObject.SetActive(false);
			}
			index --;
			_Container.transform.GetChild(index).gameObject.SetActive(true);

			Bought_Or_Not_Check();
		}
	}

	public void Back()
	{
		_Loading.SetActive(true);
		cameraclose.SetActive(false);

		SceneManager.LoadScene("Menu");
	}
	
	IEnumerator Load_Back_Menu ()
	{
		yield return SceneManager.LoadSceneAsync("Menu");
	}

	public void Next()
	{
		_Loading.SetActive(true);
		cameraclose.SetActive(false);
		PlayerPrefs.SetInt("Auto",index);
		SceneManager.LoadScene("EpisodeSelection");
	}
	
	IEnumerator Load_Next ()
	{
		yield return SceneManager.LoadSceneAsync("EpisodeSelection");
	}
	public void Bought_Or_Not_Check()
	{
		_Curent_Auto_Price.text = PlayerPrefs.GetInt ("Cost" + _Container.transform.GetChild (index).name).ToString ();
		if (PlayerPrefs.GetInt (_Container.transform.GetChild (index).name + index.ToString ()) == 1) {
			_Next.GetComponent<Button> ().interactable = true;
			_Curent_Auto_Price.text = string.Empty;
			_Buy.SetActive(false);
		}else{
			_Next.GetComponent<Button> ().interactable = false;
			_Buy.SetActive(true);
		}

	}

	public void _Buy_Auto(){
		if (PlayerPrefs.GetInt ("TotalEarning") >= PlayerPrefs.GetInt ("Cost" + _Container.transform.GetChild (index).name))
		{
			PlayerPrefs.SetInt ("TotalEarning", PlayerPrefs.GetInt ("TotalEarning") -PlayerPrefs.GetInt ("Cost" + _Container.transform.GetChild (index).name));
			_TotalEarning.text = PlayerPrefs.GetInt ("TotalEarning").ToString ();
			_TotalEarning.transform.GetComponent<Animation>().CrossFade("Blinko");
			PlayerPrefs.SetInt (_Container.transform.GetChild (index).name + index.ToString (), 1);
			_Curent_Auto_Price.text = string.Empty;
			_Buy.SetActive(false);
			_Next.GetComponent<Button> ().interactable = true;	
		}
	}
}
