using UnityEngine;

/// <summary>
/// Points this object at _Tar every frame; GameManager retargets it from pickup to drop stop.
/// </summary>
public class LookTar : MonoBehaviour {

	public Transform _Tar;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.LookAt(_Tar);
	}
}
