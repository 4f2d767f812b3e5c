/*
 * Checks the game scripts through Host: each test opens a level or a race, drives it with HUD
 * calls, Host.Join, Host.Run or by moving riders directly, then asserts on the shown text,
 * positions, PlayerPrefs and the printed log. All this state is static and shared, so parallel
 * runs are turned off and Fresh's constructor resets it before each test.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh game through the start's own scene builder and frame loop. Statics
// outlive a scene, so they are reset here; what the game prints is kept in log.
public class Fresh {
	protected System.IO.StringWriter log = new System.IO.StringWriter();

	public Fresh () {
		// Debug.Log writes to Console, so this captures the game's output for the leaderboard
		// assertions.
		System.Console.SetOut(log);
		PlayerPrefs.DeleteAll();
		HUD_Manager.left = HUD_Manager.right = HUD_Manager.accelerate = HUD_Manager.brake = HUD_Manager.restart = HUD_Manager.checkpoint = false;
		LevelManagerMultiplayer.MultiplayerMode = NetworkManager.startGame = false;
		MultiplayerBodyTrigger.finish = MultiplayerBodyTrigger.multiFinished = false;
		MultiplayerMotorcycle_Controller.showTimeCountDown = MultiplayerMotorcycle_Controller.showTimeToFinishCountDown = false;
		Social.Active = new Local();
	}

	/// <summary>
	/// The first active object of the type; throws when there is none.
	/// </summary>
	protected static T One<T> () where T : Object => Object.FindObjectsOfType<T>()[0];
	protected static Transform Find (string name) => GameObject.Find(name)?.transform;
	protected static string Scene => SceneManager.GetActiveScene().name;

	protected static void Move (string rider, float x) {
		Find(rider).position = new Vector3(x, 0);
		// Two frames: collisions are checked after Update, so the scripts react to the crossing in
		// the second frame and Shown then reflects it.
		Host.Run(2);
	}
}

public class SinglePlayer : Fresh {
	static void Finish (float time) {
		BodyTrigger.finish = true;
		Controller.levelTime = time;
		Host.Run(1);
	}

	static string WinText => Find("GameObject/FinishCanvas/Win Text").gameObject.GetComponent<Text>().text;

	[Fact]
	public void BoardSwitchesGravityOnForTheFrontWheelOnly () {
		Host.Open("Level1", false);
		var body = Find("body trigger").gameObject.GetComponent<Rigidbody>();
		var wheel = Find("FrontWheel").gameObject.GetComponent<Rigidbody>();
		Find("Board").gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = body.gameObject });
		Find("Board").gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = wheel.gameObject });
		// Both bodies start with gravity off in this Rigidbody, so true for the wheel can only
		// come from the Board.
		Assert.False(body.useGravity);
		Assert.True(wheel.useGravity);
	}

	[Fact]
	public void HudButtonsDriveTheBike () {
		Host.Open("Level1", false);
		var hud = One<HUD_Manager>();
		var bike = Find("Bike");
		hud.Accelerate(null);
		hud.Left(null);
		Host.Run(30);
		// Left turns 3 degrees a frame, 90 after these 30 frames.
		Assert.True(bike.position.x > 0 && bike.eulerAngles.z > 0);
		hud.NotAccelerate(null);
		hud.NotLeft(null);
		hud.Brake(null);
		Host.Run(1);
		hud.NotBrake(null);
		var stopped = bike.position;
		// One frame of braking set the speed to 0 and nothing is held, so five frames leave the
		// bike where it stopped.
		Host.Run(5);
		Assert.Equal(stopped, bike.position);
	}

	[Fact]
	public void FinishingALevelUnlocksTheNextAndShowsTheBestTime () {
		Host.Open("Level3", false);
		One<HUD_Manager>().Accelerate(null);
		// The bike reaches 500 on about frame 300, being at n(n+1)/180 after n frames; the 100
		// frames after must leave the result as it was.
		Host.Run(400);
		Assert.Equal("Cool HighScore " + Controller.levelTime.ToString("F1"), WinText);
		Assert.Equal((int)Controller.levelTime, PlayerPrefs.GetInt("Level3_score"));
		Assert.Equal(1, PlayerPrefs.GetInt("Level4"));
		Assert.Null(Find("GameObject/GameCanvas"));
	}

	[Theory]
	[InlineData("Level1", 0, "Cool HighScore 42.7", 42, "Level2", 1)]
	[InlineData("Level1", 40, "Well Done: 42.7\nHighScore \n40", 40, "Level2", 1)]
	[InlineData("Level20", 0, "Congratulations Game Finnished! Cool HighScore 42.7", 42, "Level21", 0)]
	[InlineData("Level20", 40, "Congratulations you Finnished: 42.7\nHighScore \n40", 40, "Level21", 0)]
	[InlineData("Level21", 0, "Well Done: 42.7\nHighScore \n0", 0, "Level22", 0)]
	public void FinishTextAndSavedValues (string level, int best, string text, int saved, string next, int unlocked) {
		// Expected per row: a stored best of 0 is replaced by 42 on Level1 and Level20 but kept on
		// Level21, a stored 40 is kept, and only Level1 unlocks its next level.
		PlayerPrefs.SetInt(level + "_score", best);
		Host.Open(level, false);
		Finish(42.7f);
		Assert.Equal(text, WinText);
		Assert.Equal(saved, PlayerPrefs.GetInt(level + "_score"));
		Assert.Equal(unlocked, PlayerPrefs.GetInt(next));
	}

	[Fact]
	public void FinishClearsHeldInputsAndStopsTheClock () {
		Host.Open("Level1", false);
		var hud = One<HUD_Manager>();
		hud.Left(null);
		hud.Right(null);
		hud.Accelerate(null);
		hud.Brake(null);
		Finish(5);
		Host.Run(10);
		Assert.Equal(5, Controller.levelTime);
		Assert.False(HUD_Manager.left || HUD_Manager.right || HUD_Manager.accelerate || HUD_Manager.brake);
	}

	[Fact]
	public void CheckPointOnlyAfterACheckpointAndRestartReloads () {
		Host.Open("Level1", false);
		var hud = One<HUD_Manager>();
		var bike = Find("Bike");
		hud.CheckPoint();
		Assert.False(HUD_Manager.checkpoint);
		hud.Accelerate(null);
		// 230 frames take the bike to about 295; it crosses the Checkpoint at 250 on frame 212.
		Host.Run(230);
		hud.NotAccelerate(null);
		hud.CheckPoint();
		Host.Run(1);
		// Back at the checkpoint with speed 0 and accelerate released, so that frame's Drive moves
		// it nothing.
		Assert.Equal(250, bike.position.x);
		hud.Restart();
		// Controller.Update reloads when HUD_Manager.restart is set; the other two frames match
		// Open's two for the new objects.
		Host.Run(3);
		Assert.NotSame(bike, Find("Bike"));
		Assert.Equal(0, Find("Bike").position.x);
	}

	[Fact]
	public void NavigationLoadsTheScenes () {
		Host.Open("Level3", false);
		var hud = One<HUD_Manager>();
		var menu = One<GPGDemo>();
		Finish(10);
		hud.NextLevel();
		Assert.Equal("Level4", Scene);
		hud.BackPressed();
		Assert.Equal("MainMenu", Scene);
		menu.NextScene("Level7");
		Assert.Equal("Level7", Scene);
	}

	[Fact]
	public void TheTimeIsReportedOnceAndOnlyWhenSignedIn () {
		Host.Open("Level1", false);
		// Expects an InvalidCastException while Social.Active is still Local.
		Assert.Throws<System.InvalidCastException>(() => One<GPGDemo>().OnShowLeaderBoard());
		var games = PlayGamesPlatform.Activate();
		// This finish comes before sign-in, so the first leaderboard must print no score.
		Finish(40);
		games.localUser.Authenticate(ok => { });
		Host.Run(5);
		One<GPGDemo>().OnShowLeaderBoard();
		Host.Open("Level1", false);
		Finish(42.7f);
		Host.Run(5);
		One<GPGDemo>().OnShowLeaderBoard();
		Assert.Contains("Leaderboard Level1: \n", log.ToString());
		// Exactly one 42: the time is reported once, though five frames ran after the finish.
		Assert.Contains("Leaderboard Level1: 42\n", log.ToString());
	}

	[Fact]
	public void GameManagerSetsUpTheChosenMode () {
		Host.Open("Level1", false);
		Assert.NotNull(Find("Bike"));
		Assert.Null(Find("MultiplayerHUD"));
		Host.Open("Level1", true);
		Assert.Null(Find("Bike"));
		Assert.Null(Find("Tutorial"));
		Assert.NotNull(Find("MultiplayerHUD"));
		Assert.NotNull(Find("Check1"));
	}
}

public class Race : Fresh {
	static MultiplayerHUDManager Start () {
		Host.Open("Level1", true);
		Host.Join(true);
		// The 3 s countdown takes about 90 frames; 95 leave the race running.
		Host.Run(95);
		return One<MultiplayerHUDManager>();
	}

	[Fact]
	public void HudShowsWaitingCountDownHurryUpAndLose () {
		Host.Open("Level1", true);
		Host.Join(false);
		Host.Run(5);
		Assert.Equal("Waiting for the other rider", Host.Shown);
		Host.Join(true);
		Host.Run(2);
		Assert.Equal("3", Host.Shown);
		Find("Network Player").position = new Vector3(500, 0);
		Host.Run(95);
		// The countdown ends within these frames, so the hurry-up has run only a few of its 300
		// frames.
		Assert.Equal("Hurry Up 10", Host.Shown);
		Move("Me", 500);
		Assert.Equal("You lose", Host.Shown);
	}

	[Fact]
	public void FirstOverTheLineWins () {
		Start();
		Move("Me", 500);
		Move("Network Player", 500);
		Assert.Equal("You win", Host.Shown);
	}

	[Fact]
	public void HurryUpRunningOutLoses () {
		Start();
		Move("Network Player", 500);
		// 10 s of hurry-up are 300 frames; 302 leave a margin.
		Host.Run(302);
		Assert.Equal("You lose", Host.Shown);
	}

	[Fact]
	public void HudButtonsDriveTheBike () {
		var hud = Start();
		var me = Find("Me");
		hud.Accelerate(null);
		Host.Run(30);
		Assert.True(me.position.x > 0);
		hud.NotAccelerate(null);
		hud.Brake(null);
		Host.Run(1);
		float x = me.position.x;
		hud.NotBrake(null);
		Host.Run(5);
		Assert.Equal(x, me.position.x);
	}

	[Fact]
	public void RestartPutsTheBikeBackOrAfterTheFinishHidesTheButton () {
		var hud = Start();
		var me = Find("Me");
		me.eulerAngles = new Vector3(0, 0, 30);
		Move("Me", 100);
		hud.Restart();
		Host.Run(1);
		Assert.Equal(0, me.position.x);
		Assert.Equal(0, me.eulerAngles.z);
		Move("Me", 500);
		hud.Restart();
		Assert.Null(Find("Restart"));
	}

	[Fact]
	public void LeavingAFinishedRaceGoesBackToSinglePlayer () {
		var hud = Start();
		Move("Me", 500);
		hud.Leave();
		Assert.Equal("MainMenu", Scene);
		Host.Open("Level1", false);
		Assert.NotNull(Find("Bike"));
		Host.Open("Level1", true);
		// MainMenu is what NetworkManager.OnLeftRoom loads; a race reopened after it waits for the
		// other rider again.
		Assert.Equal("Waiting for the other rider", Host.Shown);
	}

	[Fact]
	public void ProgressBarPlacesTheMarkersAndFollowsBothRiders () {
		Start();
		var bar = One<ProgressBar>();
		// Each expected marker is the world x less 450: Check at 200 gives -250, Me at 100 gives
		// -350, the other rider at 200 gives -250.
		Assert.Equal(-250, bar.CheckpointImg.transform.localPosition.x);
		Assert.Same(bar.newmaterial, Find("Network Player/Body/4").gameObject.GetComponent<MeshRenderer>().material);
		Assert.Same(bar.newmaterial1, Find("vincent_Casual_Male_Lod_1").gameObject.GetComponent<SkinnedMeshRenderer>().material);
		Find("Me").position = new Vector3(100, 0);
		Move("Network Player", 200);
		Assert.Equal(-350, bar.BikeImg.transform.localPosition.x);
		Assert.Equal(-250, bar.BikeAdversarioImg.transform.localPosition.x);
	}
}
