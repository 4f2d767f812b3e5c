/*
 * Drives the single-player bike each frame from HUD_Manager's static flags: restart reloads the
 * scene, BodyTrigger.finish stops clock and bike, and checkpoint returns it, stopped, to where it
 * last entered a Checkpoint. Drive, the movement itself, is shared with the multiplayer bike.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Controller : MonoBehaviour {

	public static float levelTime;
	public static bool last;
	public float speed;
	Vector3 lastCheckpoint;

	void Start () {
		last = false;
	}

	void Update () {
		if (HUD_Manager.restart) {
			HUD_Manager.restart = false;
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
			return;
		}
		if (BodyTrigger.finish) {
			return;
		}
		levelTime += Time.deltaTime;
		if (HUD_Manager.checkpoint) {
			HUD_Manager.checkpoint = false;
			transform.position = lastCheckpoint;
			speed = 0;
		}
		speed = Drive(transform, speed, HUD_Manager.accelerate, HUD_Manager.brake, HUD_Manager.left, HUD_Manager.right);
	}

	/// <summary>
	/// Moves a bike one frame by the held buttons and returns its new speed. The multiplayer bike
	/// drives the same way.
	/// </summary>
	public static float Drive (Transform bike, float speed, bool accelerate, bool brake, bool left, bool right) {
		// At 1/30 s a frame this adds 1/3; after 30 frames the speed is 10.
		if (accelerate) {
			speed += 10 * Time.deltaTime;
		}
		// Checked after accelerate, so brake wins when both are held.
		if (brake) {
			speed = 0;
		}
		if (left) {
			bike.eulerAngles += new Vector3(0, 0, 90 * Time.deltaTime);
		}
		if (right) {
			bike.eulerAngles -= new Vector3(0, 0, 90 * Time.deltaTime);
		}
		bike.position += new Vector3(speed * Time.deltaTime, 0);
		return speed;
	}

	void OnTriggerEnter (Collider other) {
		if (other.name == "Checkpoint") {
			last = true;
			lastCheckpoint = other.transform.position;
		}
	}
}
