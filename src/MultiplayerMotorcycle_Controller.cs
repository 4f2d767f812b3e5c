/*
 * Drives the local race bike: nothing moves until NetworkManager.startGame, then a 3 s countdown
 * runs, then Controller.Drive moves it from MultiplayerHUDManager's flags. A set crashed puts it
 * back at its start pose, a set finish stops it, and the hurry-up clock gives 10 s, 300 frames.
 */
using UnityEngine;

public class MultiplayerMotorcycle_Controller : MonoBehaviour {

	public static bool showTimeCountDown;
	public static float time;
	public static bool showTimeToFinishCountDown;
	public static float timeToFinish;
	public static float levelTime;
	public bool crashed;
	public float speed;
	Vector3 start;

	void Start () {
		start = transform.position;
		time = 3;
		timeToFinish = 10;
	}

	void Update () {
		if (NetworkManager.startGame == false) {
			return;
		}
		// About 90 frames at 1/30 s.
		if (time > 0) {
			showTimeCountDown = true;
			time -= Time.deltaTime;
			return;
		}
		showTimeCountDown = false;
		if (crashed) {
			transform.position = start;
			transform.eulerAngles = Vector3.zero;
			speed = 0;
			crashed = false;
		}
		if (MultiplayerBodyTrigger.finish) {
			return;
		}
		levelTime += Time.deltaTime;
		// The other rider is through: the race is lost when this count down runs out.
		if (MultiplayerBodyTrigger.multiFinished) {
			showTimeToFinishCountDown = true;
			timeToFinish -= Time.deltaTime;
			if (timeToFinish <= 0) {
				MultiplayerBodyTrigger.finish = true;
				MultiplayerBodyTrigger.showLose = true;
				MultiplayerBodyTrigger.showWin = false;
				return;
			}
		}
		speed = Controller.Drive(transform, speed, MultiplayerHUDManager.accelerate, MultiplayerHUDManager.brake, MultiplayerHUDManager.left, MultiplayerHUDManager.right);
	}
}
