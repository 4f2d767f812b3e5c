using UnityEngine;
using UnityEngine.SceneManagement;

public class NetworkManager : MonoBehaviour {

	public static bool startGame;

	// Photon callbacks: the race starts once the room holds both riders.
	void OnJoinedRoom () {
		if (PhotonNetwork.playerList.Length == 2) {
			startGame = true;
		}
	}

	void OnPhotonPlayerConnected (PhotonPlayer player) {
		startGame = true;
	}

	void OnLeftRoom () {
		startGame = false;
		LevelManagerMultiplayer.MultiplayerMode = false;
		SceneManager.LoadScene("MainMenu");
	}
}
