/*
 * Level is experience divided by 750, rounded down, so 1499 gives 1.
 */
using UnityEngine;

public class LevelScript : MonoBehaviour
{
	
	public int experience = 0;

	public int Level {
		get {
			return (experience / 750);


		}
	}
}
