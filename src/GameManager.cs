/*
 * Sets up the scene at start from LevelManagerMultiplayer.MultiplayerMode: multiplayer enables the
 * HUD, its objects, checkpoints and finish and removes the single-player objects; otherwise only
 * the single-player objects are enabled.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	public GameObject GameObj;
	public GameObject Bike;
	public GameObject MultiplayerHUD;
	public GameObject GameObjMultiplayer;
	public GameObject Check;
	public GameObject Check1;
	public GameObject Finish;
	GameObject tutorial;
	// Use this for initialization
	void Start ()
	{
		if(LevelManagerMultiplayer.MultiplayerMode == true) {
			MultiplayerHUD.SetActive(true);
			GameObjMultiplayer.SetActive(true);
			Check.SetActive(true);
			Check1.SetActive(true);
			Finish.SetActive(true);
			Destroy(GameObj);
			Destroy(Bike);
			tutorial = GameObject.Find("Tutorial");
			// GameObject.Find returns null if no active object is named Tutorial, and this call
			// would then throw.
			tutorial.SetActive(false);

		} else {
			GameObj.SetActive(true);
			Bike.SetActive(true);
		}
	}
}
