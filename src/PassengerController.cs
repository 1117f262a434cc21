using UnityEngine;

public class PassengerController : MonoBehaviour {

	public bool ActiveNow;
	public bool isInBus;
	public bool isSitting;

	// A chosen passenger that is in the bus takes its seat once.
	void Update(){
		if (ActiveNow && isInBus && !isSitting) {
			isSitting = true;
			BusWorking.passengerSittingCount++;
		}
	}
}
