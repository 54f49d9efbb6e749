using UnityEngine;

/// <summary>
/// The circular progress image shown while the bus stands in a parking ("ParkingImage"). Each frame
/// it reports the time that frame took; GamePlay sums it until the bus is parked.
/// </summary>
public class CircularProgress : MonoBehaviour
{
	void Update ()
	{
		GameConstants.CircularProgress = Time.deltaTime;
	}
}
