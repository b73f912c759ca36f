/*
 * Works as a trigger zone at a pickup or drop stop. When a vehicle's Underside collider enters,
 * the zone turns itself off, freezes the vehicle and moves it onto a fixed spot. It also hides the
 * controls, map and traffic, and starts Auto_Resume. After four seconds, Auto_Resume undoes all of
 * this, adds 500 to the total earnings and asks GameManager for a drop stop. A zone named
 * "Parking" adds 80 to the timer. "ParkingDrop" also starts Complete, which records the win and
 * loads the results scene. vcol and rig_Body are set in the trigger and read later by Auto_Resume.
 */
using UnityEngine;
using System.Collections;

public class ParkingManager : MonoBehaviour {

	Transform[] people;
	bool _Move_People;
	int j = 0;

	GameObject vcol;
	GameObject Control;

	public GameObject Hud;
	public GameObject Map;
	
	private float t = 50f;
	
	private Rigidbody rig_Body;

	public GameObject Traffic;
	bool pickup_check;
	bool drop_check;
	TimeScript TimeIncrement;
	// Use this for initialization
	void Start () {

		Control  = GameObject.FindGameObjectWithTag("control");
		TimeIncrement = FindObjectOfType<TimeScript> ();
		// The amount the results scene shows for a completed round.
		PlayerPrefs.SetInt ("Earning", 500);
	    j = 1;
	}
	
	// Update is called once per frame
	void Update () {
		if (pickup_check == true) {
			// Moves that child forward one unit per second while the flag is set. Auto_Resume
			// clears pickup_check, but nothing in this class clears drop_check.
			transform.parent.GetChild (2).Translate (Vector3.forward * Time.deltaTime);
		}
		
		if (drop_check == true) {
			transform.parent.GetChild (2).Translate (Vector3.forward * Time.deltaTime);
		}
	}
	
	void OnTriggerEnter(Collider col){
		if(col.tag == "Underside") {
			
			vcol = col.gameObject;
			// Turning off the zone's own collider stops it from firing again.
			transform.GetComponent<BoxCollider>().enabled = false;
			
			
			PlayerPrefs.SetFloat("race",0);
			// The vehicle root is two levels above the Underside collider. Making it kinematic
			// holds it still while it is moved onto the spot.
			vcol.transform.parent.parent.gameObject.GetComponent<Rigidbody>().isKinematic = true;
			transform.parent.GetChild(1).gameObject.SetActive(false);
			transform.parent.GetChild(2).gameObject.SetActive(true);
			
			//BOARDING = OFF PASSANGER
			col.transform.parent.parent.GetChild(7).gameObject.SetActive(true);
			
			//UNBOARDING = HAND
			col.transform.parent.parent.GetChild(2).gameObject.SetActive(true);
			
			//UNBOARDING = IDLE
			col.transform.parent.parent.GetChild(9).gameObject.SetActive(false);
			
			// Stays on until Auto_Resume turns it off.
			Hud.transform.GetChild(17).gameObject.SetActive(true);
			col.transform.parent.parent.position = transform.parent.GetChild(5).position;
			col.transform.parent.parent.rotation = transform.parent.GetChild(5).rotation;

			rig_Body = col.transform.parent.parent.gameObject.GetComponent<Rigidbody> ();
			transform.parent.GetChild(0).gameObject.SetActive(true);
			Control.SetActive(false);
			Hud.transform.GetComponent<Rotation>().enabled = false;
			Map.SetActive(false);
			Traffic.SetActive(false);
			StartCoroutine("Auto_Resume");

			// The zone's name chooses its role. Any other name gets only the shared steps above.
			if (transform.name == "ParkingDrop")
			{
				drop_check = true;

				StartCoroutine("Complete");
                transform.parent.GetChild(0).gameObject.SetActive(true);
				for (int i =0; i< transform.childCount; i++)
				{
					transform.GetChild(i).gameObject.SetActive(false);
				}


			}else if (transform.name == "Parking")
			{
				
				pickup_check = true;
				// Adds 80 to the TimeScript timer for each pickup.
				TimeIncrement.time = TimeIncrement.time +80;
				for (int i =0; i< transform.childCount; i++)
				{
					transform.GetChild(i).gameObject.SetActive(false);
				}
			}
			
			_Move_People = true;
		}
		// Anything tagged People is hidden when it enters the zone.
		if(col.tag == "People")
		{
			col.gameObject.SetActive(false);
		}
	}
	
	IEnumerator Auto_Resume() {
		// Uses scaled time, so pausing (timeScale 0) makes the wait longer.
		yield return new WaitForSeconds(4);
		Control.SetActive(true);
		// Each stop adds 500 to the saved total and sets Earning to 500.
		PlayerPrefs.SetInt ("TotalEarning", PlayerPrefs.GetInt ("TotalEarning") + 500);
		PlayerPrefs.SetInt ("Earning", 500);
		rig_Body.isKinematic = false;
		
		transform.parent.GetChild(2).gameObject.SetActive(false);
		
		vcol.transform.parent.parent.GetChild(9).gameObject.SetActive(true);
		
		Hud.transform.GetChild(17).gameObject.SetActive(false);
		transform.parent.GetChild(1).gameObject.SetActive(false);
		vcol.transform.parent.parent.GetChild(6).gameObject.SetActive(true);
		vcol.transform.parent.parent.GetChild(7).gameObject.SetActive(false);
		transform.parent.GetChild(0).gameObject.SetActive(false);
		transform.parent.GetChild(1).gameObject.SetActive(false);
		// This also runs after a drop, since both roles start this coroutine.
		FindObjectOfType<GameManager>().Set_Drop_Stop ();
		Hud.transform.GetComponent<Rotation>().enabled = true;
		Map.SetActive(true);
		Traffic.SetActive(true);
		pickup_check = false;
		StopCoroutine("Auto_Resume");
	}
	
	IEnumerator Complete(){
		yield return new WaitForSeconds(4);

		PlayerPrefs.SetString("GameOver", "MissionCompleted");
		// The outcome is saved before loading, so GameOver.Start reads "MissionCompleted".
		Application.LoadLevelAsync ("GameOver");
		StopCoroutine("Complete");
	}
}
