using UnityEngine;

public class MultiplayerBodyTrigger : MonoBehaviour {

	public static bool finish;
	public static bool multiFinished;
	public static bool localFinished;
	public static bool showWin;
	public static bool showLose;

	// Each rider's body trigger: the local rider's root is "Me", the other rider's is not.
	void OnTriggerEnter (Collider other) {
		if (other.name != "Finish") {
			return;
		}
		if (transform.root.name == "Me") {
			localFinished = true;
			showWin = !multiFinished;
			showLose = multiFinished;
			finish = true;
		} else {
			multiFinished = true;
		}
	}
}
