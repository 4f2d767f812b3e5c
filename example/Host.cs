// The start: plays Unity's part for one level (`-- Level3`) or one race (`-- Level3 multi`). It builds
// the scene's objects, runs the frames and the collisions, acts as the Photon room and prints what
// the player sees.
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each object that was sent Start; Add is true only the first time, so an object gets Start once,
/// on the first frame it is found active.
/// </summary>
public static class Host {
	static HashSet<GameObject> started = new HashSet<GameObject>();
	/// <summary>
	/// Pairs that have met already: each pair fires once, even if a rider goes back and over the
	/// same line again.
	/// </summary>
	static HashSet<(Rigidbody, Collider)> touched = new HashSet<(Rigidbody, Collider)>();
	/// <summary>
	/// The non-empty texts of the active Text components at the end of the last frame, joined by "
	/// | ".
	/// </summary>
	public static string Shown { get; private set; } = "";

	static void Main (string[] args) {
		string level = args.Length > 0 ? args[0] : "Level1";
		PlayGamesPlatform.Activate().localUser.Authenticate(ok => Debug.Log("Signed in: " + ok));
		Open(level, args.Length > 1 && args[1] == "multi");
		if (LevelManagerMultiplayer.MultiplayerMode) {
			var hud = Object.FindObjectsOfType<MultiplayerHUDManager>()[0];
			hud.Accelerate(null);
			Join(false);
			Run(30);
			Join(true);
			var bar = Object.FindObjectsOfType<ProgressBar>()[0];
			// The other rider moves 1.5 a frame, 45 a second at 1/30 s, so it passes the Finish at
			// x = 500 after about 334 frames; every 60th frame, two simulated seconds, the bar is
			// printed.
			for (int frame = 1; frame <= 600; frame++) {
				GameObject.Find("Network Player").transform.position += new Vector3(45 * Time.deltaTime, 0);
				Run(1);
				if (frame % 60 == 0) {
					Debug.Log("Progress bar: me at " + bar.BikeImg.transform.localPosition.x + ", other rider at " + bar.BikeAdversarioImg.transform.localPosition.x);
				}
			}
			hud.Leave();
		} else {
			var hud = Object.FindObjectsOfType<HUD_Manager>()[0];
			hud.Accelerate(null);
			// With accelerate held, speed grows by 1/3 a frame, so after n frames the bike is at
			// n(n+1)/180 and crosses the Finish at 500 on about frame 300.
			Run(600);
			Object.FindObjectsOfType<GPGDemo>()[0].OnShowLeaderBoard();
			hud.NextLevel();
			string next = SceneManager.GetActiveScene().name;
			Debug.Log("Saved: " + next + " = " + PlayerPrefs.GetInt(next) + ", " + level + "_score = " + PlayerPrefs.GetInt(level + "_score"));
		}
	}

	// Opens a level from the main menu, a race through LevelManagerMultiplayer, and runs two frames:
	// GameManager's Start, then the Start of the objects it set up.
	public static void Open (string level, bool multi) {
		// Removing first keeps Build subscribed once, however often Open is called.
		SceneManager.sceneLoaded -= Build;
		SceneManager.sceneLoaded += Build;
		// 30 frames are one simulated second; every frame count here and in the tests rests on
		// this.
		Time.deltaTime = 1 / 30f;
		if (multi) {
			// LoadLevel sets MultiplayerMode before loading, and that load destroys this Menu
			// object too; the single-player path leaves MultiplayerMode as it was.
			Add<LevelManagerMultiplayer>("Menu").LoadLevel(level);
		} else {
			SceneManager.LoadScene(level);
		}
		Run(2);
	}

	// A rider enters the room: this one (OnJoinedRoom), then the other (OnPhotonPlayerConnected) with their bike.
	public static void Join (bool other) {
		var player = new PhotonPlayer();
		if (other) {
			// The other rider's root is not named Me, so MultiplayerBodyTrigger counts its finish
			// as the other rider's.
			var body = Add<Transform>("Body", Add<Transform>("Network Player"));
			Add<MultiplayerBodyTrigger>("body trigger", body).gameObject.AddComponent<Rigidbody>();
			Add<MeshRenderer>("4", body);
			Add<SkinnedMeshRenderer>("vincent_Casual_Male_Lod_1", Add<Transform>("Vincent Ragdoll", body.parent));
		}
		// OnJoinedRoom starts the race only with two players listed; OnPhotonPlayerConnected
		// starts it anyway.
		PhotonNetwork.playerList = other ? new[] { new PhotonPlayer(), player } : new[] { player };
		// Needs a race: only then does Build add the NetworkManager object, and otherwise Find
		// gives null here.
		GameObject.Find("NetworkManager").SendMessage(other ? "OnPhotonPlayerConnected" : "OnJoinedRoom", player);
	}

	/// <summary>
	/// An object built inactive, with its children, stays out of FindObjectsOfType, Find and Run
	/// until something activates it.
	/// </summary>
	public static T Add<T> (string name, Component parent = null, float x = 0, bool active = true) where T : Component, new() {
		var g = new GameObject(name);
		g.transform.parent = parent?.transform;
		g.transform.localPosition = new Vector3(x, 0);
		g.SetActive(active);
		// Each object already holds a Transform from its constructor, so Add<Transform> returns
		// that one.
		return g.GetComponent<T>() ?? g.AddComponent<T>();
	}

	static Text Label (string text, Component parent) {
		var label = Add<Text>(text, parent);
		label.text = text;
		return label;
	}

	// The level's objects, as the scene holds them; the local rider only comes with a race.
	static void Build (Scene scene) {
		Debug.Log("Scene: " + scene.name);
		if (scene.name == "MainMenu") {
			return;
		}
		var manager = Add<GameManager>("GameManager");
		// The HUD is built inactive, so its Board at 20, Checkpoint at 250 and Finish at 500 take
		// part in collisions only once it is active.
		var hud = Add<HUD_Manager>("GameObject", null, 0, false);
		hud.gameObject.AddComponent<GPGDemo>().leaderboard = scene.name;
		hud.gameCanvas = Add<Canvas>("GameCanvas", hud);
		hud.finishCanvas = Add<Canvas>("FinishCanvas", hud, 0, false);
		Add<Text>("Win Text", hud.finishCanvas);
		Add<Board>("Board", hud, 20).gameObject.AddComponent<Collider>();
		Add<Collider>("Checkpoint", hud, 250);
		Add<Collider>("Finish", hud, 500);
		var bike = Add<Controller>("Bike", null, 0, false);
		Add<BodyTrigger>("body trigger", bike).gameObject.AddComponent<Rigidbody>();
		Add<Rigidbody>("FrontWheel", bike);
		Add<Transform>("Tutorial");
		var race = Add<MultiplayerHUDManager>("MultiplayerHUD", null, 0, false);
		race.gameCanvas = Add<Canvas>("GameCanvas", race);
		race.finishCanvas = Add<Canvas>("FinishCanvas", race, 0, false);
		race.winText = Label("You win", race.finishCanvas);
		race.loseText = Label("You lose", race.finishCanvas);
		race.waitingText = Label("Waiting for the other rider", race.gameCanvas);
		race.waitingImage = Add<Image>("Waiting Image", race.gameCanvas);
		race.showTimeText = Label("", race.gameCanvas);
		race.showTimeToFinishText = Label("", race.gameCanvas);
		race.restartBtn = Add<Button>("Restart", race);
		var bar = Add<ProgressBar>("ProgressBar", race.gameCanvas);
		bar.gameObject.AddComponent<Slider>();
		bar.finish = Add<Collider>("Finish", null, 500, false).transform;
		bar.checkpoint = Add<Transform>("Check", null, 200, false);
		bar.checkpoint1 = Add<Transform>("Check1", null, 350, false);
		bar.BikeImg = Add<Image>("Bike Image", bar);
		bar.BikeAdversarioImg = Add<Image>("Other Bike Image", bar);
		bar.CheckpointImg = Add<Image>("Checkpoint Image", bar);
		bar.Checkpoint1Img = Add<Image>("Checkpoint1 Image", bar);
		bar.FinishedImg = Add<Image>("Finish Image", bar);
		bar.newmaterial = new Material();
		bar.newmaterial1 = new Material();
		manager.GameObj = hud.gameObject;
		manager.Bike = bike.gameObject;
		manager.MultiplayerHUD = race.gameObject;
		manager.GameObjMultiplayer = Add<Transform>("GameObjMultiplayer", null, 0, false).gameObject;
		manager.Check = bar.checkpoint.gameObject;
		manager.Check1 = bar.checkpoint1.gameObject;
		manager.Finish = bar.finish.gameObject;
		if (LevelManagerMultiplayer.MultiplayerMode) {
			Add<NetworkManager>("NetworkManager");
			// MultiplayerBodyTrigger tells the local rider by this root name, Me.
			Add<MultiplayerBodyTrigger>("body trigger", Add<Transform>("Body", Add<MultiplayerMotorcycle_Controller>("Me"))).gameObject.AddComponent<Rigidbody>();
		}
	}

	// One frame: Start for the objects that are new, then Update, then the collisions of the riders
	// (the front wheel hits the Board; a body trigger and its bike enter a Checkpoint or the Finish).
	public static void Run (int frames) {
		for (int i = 0; i < frames; i++) {
			// Objects made active during a Start are not in this snapshot and get their Start the
			// next frame, which is why Open runs two frames.
			var all = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).ToArray();
			foreach (var g in all.Where(started.Add)) {
				g.SendMessage("Start");
			}
			foreach (var g in all.Where(g => g.activeInHierarchy)) {
				g.SendMessage("Update");
			}
			foreach (var c in Object.FindObjectsOfType<Collider>()) {
				// A crossing is a Rigidbody at or past a collider's x: a body trigger at 251 meets
				// the Checkpoint at 250 once, in the first frame it is there.
				foreach (var r in Object.FindObjectsOfType<Rigidbody>().Where(r => r.transform.position.x >= c.transform.position.x && touched.Add((r, c)))) {
					if (r.name == "FrontWheel") {
						c.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = r.gameObject });
					} else {
						// Sent to the body trigger and to its root, where the Bike's Controller
						// stores the checkpoint; objects without the method ignore it.
						r.gameObject.SendMessage("OnTriggerEnter", c);
						r.transform.root.gameObject.SendMessage("OnTriggerEnter", c);
					}
				}
			}
			string now = string.Join(" | ", Object.FindObjectsOfType<Text>().Select(t => t.text).Where(t => t != ""));
			if (now != Shown) {
				Debug.Log("Shown: " + (Shown = now));
			}
		}
	}
}
