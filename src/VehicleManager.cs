using UnityEngine;

public class VehicleManager : MonoBehaviour {

	// The selected vehicle: the index of the passenger group that boards.
	public static int vNo;
}
