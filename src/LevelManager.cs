using UnityEngine;

public class LevelManager : MonoBehaviour {

	// The number of stops the level needs.
	public static int TotalsParking;
}
