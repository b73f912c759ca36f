using UnityEngine;

/// <summary>
/// On the HUD; ParkingManager switches it off while the vehicle is parked.
/// </summary>
public class Rotation : MonoBehaviour {
}
