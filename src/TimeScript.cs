using UnityEngine;

/// <summary>
/// The episode's timer: counts down by the frame time; a pickup adds to it.
/// </summary>
public class TimeScript : MonoBehaviour {

	public float time;

	void Update () {
		time -= Time.deltaTime;
	}
}
