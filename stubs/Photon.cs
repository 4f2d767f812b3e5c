// Stand-in for Photon, the multiplayer service: the host fills the room; leaving empties it and
// sends OnLeftRoom to the scene's objects.
using UnityEngine;

public class PhotonPlayer { }

public static class PhotonNetwork {
	public static PhotonPlayer[] playerList = new PhotonPlayer[0];

	public static void LeaveRoom () {
		playerList = new PhotonPlayer[0];
		foreach (var t in Object.FindObjectsOfType<Transform>()) t.gameObject.SendMessage("OnLeftRoom");
	}
}
