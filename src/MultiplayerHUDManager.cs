/*
 * Drives the multiplayer race HUD each frame by polling static flags on MultiplayerBodyTrigger,
 * NetworkManager and MultiplayerMotorcycle_Controller and showing or hiding texts, images and
 * canvases to match. Touch-button handlers write the static left, right, accelerate and brake
 * flags, so other code can read input without a reference to this component. Leave resets finish
 * and timer statics before leaving the Photon room.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MultiplayerHUDManager : MonoBehaviour {

	/// <summary>
	/// Static input flags shared by every instance, set true on press events and false on release
	/// events.
	/// </summary>
	public static bool left;
	public static bool right;
	public static bool accelerate;
	public static bool brake;

	public Text winText;
	public Text loseText;
	public Text waitingText;
	public Text showTimeText;
	public Text showTimeToFinishText;

	public Image waitingImage;

	public Button restartBtn;

	public Canvas finishCanvas;
	public Canvas gameCanvas;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// finish game
		if (MultiplayerBodyTrigger.finish == true) {
			// Cleared on every frame while finish holds, so input held when the race ends stops
			// acting.
			left = false;
			right = false;
			accelerate = false;
			brake = false;
			finishCanvas.gameObject.SetActive (true);
			gameCanvas.gameObject.SetActive (false);
		}

		// waiting for other user
		if (NetworkManager.startGame == false && MultiplayerBodyTrigger.finish == false) {
			waitingText.gameObject.SetActive (true);
			waitingImage.gameObject.SetActive (true);
		} else {
			waitingText.gameObject.SetActive (false);
			waitingImage.gameObject.SetActive (false);
		}

		if (MultiplayerBodyTrigger.showWin == true && MultiplayerBodyTrigger.finish == true) {
			winText.gameObject.SetActive (true);
		} else {
			winText.gameObject.SetActive (false);
		}

		if (MultiplayerBodyTrigger.showLose == true && MultiplayerBodyTrigger.finish == true) {
			loseText.gameObject.SetActive (true);
		} else {
			loseText.gameObject.SetActive (false);
		}

		// count down
		// show when start game
		if (MultiplayerMotorcycle_Controller.showTimeCountDown == true) {
			showTimeText.gameObject.SetActive (true);
			// The "0" format rounds to a whole number, so 2.6 shows as "3".
			showTimeText.text = MultiplayerMotorcycle_Controller.time.ToString("0");
		} else {
			showTimeText.gameObject.SetActive (false);
		}

		// show when user finish
		if (MultiplayerMotorcycle_Controller.showTimeToFinishCountDown == true) {
			showTimeToFinishText.gameObject.SetActive (true);
			showTimeToFinishText.text = "Hurry Up " + MultiplayerMotorcycle_Controller.timeToFinish.ToString("0");
		} else {
			showTimeToFinishText.gameObject.SetActive (false);
		}
	}

	public void Leave() {
		// Statics outlive the scene, so without these resets the next match would begin with the
		// finish canvas shown.
		MultiplayerBodyTrigger.finish = false;
		MultiplayerBodyTrigger.multiFinished = false;
		MultiplayerBodyTrigger.localFinished = false;
		MultiplayerMotorcycle_Controller.levelTime = 0;
		MultiplayerMotorcycle_Controller.showTimeToFinishCountDown = false;
		PhotonNetwork.LeaveRoom();
	}

	public void Restart() {
		if (MultiplayerBodyTrigger.finish == false) {
			// Before the finish, restarting works by marking the local bike, the object named
			// "Me", as crashed.
			GameObject.Find ("Me").GetComponent<MultiplayerMotorcycle_Controller> ().crashed = true;
		} else {
			restartBtn.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Takes BaseEventData so it can be bound to an EventTrigger entry.
	/// </summary>
	public void Left(BaseEventData eventData) {
		left = true;
	}

	public void NotLeft(BaseEventData eventData) {
		left = false;
	}

	public void Right(BaseEventData eventData) {
		right = true;
	}

	public void NotRight(BaseEventData eventData) {
		right = false;
	}

	public void Accelerate(BaseEventData eventData) {
		accelerate = true;
	}

	public void NotAccelerate(BaseEventData eventData) {
		accelerate = false;
	}

	public void Brake(BaseEventData eventData) {
		brake = true;
	}

	public void NotBrake(BaseEventData eventData) {
		brake = false;
	}

}
