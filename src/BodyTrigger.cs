using UnityEngine;

public class BodyTrigger : MonoBehaviour {

	public static bool finish;

	// Statics outlive a scene load, so each level starts unfinished.
	void Start () {
		finish = false;
	}

	void OnTriggerEnter (Collider other) {
		if (other.name == "Finish") {
			finish = true;
		}
	}
}
