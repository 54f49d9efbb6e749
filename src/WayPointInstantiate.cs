using UnityEngine;

public class WayPointInstantiate : MonoBehaviour {

    public Transform Path;
    public Transform FirstWayPoint;

	// Use this for initialization
	void Start () {
        // Path needs at least one child, or GetChild(0) throws.
        FirstWayPoint = Path.transform.GetChild(0);
        this.transform.position  = FirstWayPoint.position;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
