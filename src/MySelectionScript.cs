using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
#if UNITY_ADS 
using UnityEngine.Advertisements;
#endif

public class MySelectionScript : MonoBehaviour 
{
	#region Private Variables
	[SerializeField] private int index = 0;
	#endregion
	
	
	#region Public Variables
	public GameObject Container;
	public Button _Next;
	public GameObject _Buy;
	public Text AutoPrice;
	#endregion
	
	void Start () 
	{
		PlayerPrefs.SetInt ("Select", index);
	}
	
	public void NextButton()
	{
		if(index < Container.transform.childCount - 1)
		{
			if(index > -1)
			{
				Container.transform.GetChild(index).gameObject.SetActive(false);
			}
			index ++;
			Container.transform.GetChild(index).gameObject.SetActive(true);
		}
	}

	public void PreviousButton()
	{
		Debug.Log ("test");
		if(index >= 1)
		{
			if(index < Container.transform.childCount)
			{
				Container.transform.GetChild(index).gameObject.SetActive(false);
			}
			index --;
			Container.transform.GetChild(index).gameObject.SetActive(true);
		}
	}

	public void Next()
	{
		PlayerPrefs.SetInt("Auto",index);
		StartCoroutine("Load_Next");
	}
	
	IEnumerator Load_Next()
	{
		yield return SceneManager.LoadSceneAsync("EpisodeSelection");
	}
	
	public void Buy_Or_NotBough()
	{
		AutoPrice.text = PlayerPrefs.GetInt ("Cost" + Container.transform.GetChild (index).name).ToString ();
		if (PlayerPrefs.GetInt (Container.transform.GetChild (index).name + index.ToString ()) == 1) {
			_Next.interactable = true;
		}
	}
}
