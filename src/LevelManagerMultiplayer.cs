using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManagerMultiplayer : MonoBehaviour {

	public static bool MultiplayerMode;

	// For the multiplayer menu's level buttons.
	public void LoadLevel (string level) {
		MultiplayerMode = true;
		SceneManager.LoadScene(level);
	}
}
