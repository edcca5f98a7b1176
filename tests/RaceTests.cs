/*
 * Plays the race scene through the shared Play helpers and checks what a player would see: bike
 * position and physics, HUD labels, panels, sounds, minimap markers and saved progress. Each test
 * mostly starts with Race to reach floor 1 past the countdown. It then sends text commands through
 * Run (click, touch, leave, hit, tilt, wait) and reads the results back from scene objects, static
 * game fields and PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class RaceTests : Play
{
	/// <summary>
	/// The live race controller; the lives labels and the continue and video button pair are read
	/// through it.
	/// </summary>
	static GamePlayDesign Game => GamePlayDesign.Instance;

	static float X => Bike.transform.position.x;

	static Rigidbody Body => Bike.GetComponent<Rigidbody>();

	/// <summary>
	/// The material name shows whether the pipe has switched to its see-through look.
	/// </summary>
	static string PipeMaterial => GameObject.Find("pipe").GetComponent<Renderer>().material.name;

	[Fact]
	public void RaceStartsWithTheChosenFloorLevelAndBike()
	{
		// With no saved lives the race shows "2 / x 2", and with lives left the continue button
		// shows while the video button stays hidden.
		Race();
		Assert.True(Shown("floor 1"));
		Assert.True(Shown("level 1"));
		Assert.Equal("bike 0", Bike.name);
		Assert.Equal(-47, X);
		Assert.Equal("2 / x 2", Lives);
		Assert.True(Game.ContAndrewardVideoButton[0].activeSelf);
		Assert.False(Game.ContAndrewardVideoButton[1].activeSelf);
	}

	[Fact]
	public void ContinueAndVideoButtonsFollowLivesAndAds()
	{
		Save("lives", 3);
		Race();
		// Reloading scene 1 writes the forced current lives back to the saved "lives" key, so 0
		// and then -1 both leave 0 saved and hide both buttons.
		Advertisement.ready = false;
		MainMenu.Currentlives = 0;
		Load(1);
		Assert.False(Game.ContAndrewardVideoButton[0].activeSelf);
		Assert.False(Game.ContAndrewardVideoButton[1].activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("lives"));
		Advertisement.ready = true;
		MainMenu.Currentlives = -1;
		Load(1);
		Assert.False(Game.ContAndrewardVideoButton[0].activeSelf);
		Assert.False(Game.ContAndrewardVideoButton[1].activeSelf);
		Assert.Equal("0 / x 1", Lives);
		Assert.Equal(0, PlayerPrefs.GetInt("lives"));
	}

	[Fact]
	public void CountdownThenTheRaceClock()
	{
		Load(0);
		// Timeline from the level click: "3" at 0.02 s, "2" at 1.02, "1" at 2.02, "GO!" with a red
		// signal at 2.62, then a green signal at 3.12 and the clock at 3.62. The clock then reads
		// 01:05 after 65 more seconds, so it counts from when it appears.
		Run("click LevelSelection 1", "wait 0.02");
		Assert.Equal("3", Text("countdown"));
		Assert.False(Shown("HUD"));
		Run("wait 1");
		Assert.Equal("2", Text("countdown"));
		Run("wait 1");
		Assert.Equal("1", Text("countdown"));
		Run("wait 0.6");
		Assert.Equal("GO!", Text("countdown"));
		Assert.True(Shown("HUD"));
		Assert.Equal("red", GameObject.Find("signal").GetComponent<Renderer>().material.name);
		Run("wait 0.5");
		Assert.False(Shown("countdown"));
		Assert.Equal("green", GameObject.Find("signal").GetComponent<Renderer>().material.name);
		Assert.False(Shown("clock"));
		Run("wait 0.5");
		Assert.True(Shown("clock"));
		Run("wait 65");
		Assert.Equal("01:05", Text("time"));
		Assert.Equal(65, GamePlayDesign.timeS);
	}

	[Fact]
	public void RiderAcceleratesBrakesLeansJumpsAndBoosts()
	{
		Race();
		// One second of throttle moves the bike from its -47 start to somewhere between -40 and
		// -30.
		Run("click AccButton true", "wait 1");
		Assert.True(Bike.GetComponent<Motorcycle_Controller>().accelerate);
		Assert.InRange(X, -40f, -30f);
		Run("click AccButton false", "click BrakeingButton true", "wait 1");
		Assert.InRange(Body.velocity.x, 0f, 0.5f);
		Run("click BrakeingButton false", "click RightButton true", "wait 0.5");
		Assert.True(Bike.transform.eulerAngles.z < 0);
		Run("click RightButton false", "click LeftButton true", "wait 1");
		Assert.True(Bike.transform.eulerAngles.z > 0);
		Run("click LeftButton false", "click JumpButton", "wait 0.1");
		// A jump sets vertical speed to exactly 5, and nitro then lifts horizontal speed to
		// between 10 and 10.5.
		Assert.Equal(5, Body.velocity.y);
		Run("click NosButton", "wait 0.1");
		Assert.InRange(Body.velocity.x, 10f, 10.5f);
	}

	[Fact]
	public void GravityModeLeansByTilt()
	{
		// The "control" preference set to "true" switches leaning to tilt, so a 0.5 tilt leans the
		// bike the same way the right button does, even while the left button is held.
		PlayerPrefs.SetString("control", "true");
		Race();
		Run("tilt 0.5", "click LeftButton true", "wait 1");
		Assert.True(Bike.transform.eulerAngles.z < 0);
	}

	[Fact]
	public void StarsAreCountedOnceAndLeaveTheMinimap()
	{
		Race();
		Run("click AccButton true", "wait 1");
		// The minimap's bike marker follows the bike's x position.
		Assert.Equal(X, GameObject.Find("bike marker").transform.position.x);
		Run("touch star2", "wait 0.02");
		Assert.Equal(1, BodyTrigger.Star);
		Assert.True(GamePlayDesign.isStar[1]);
		Assert.True(GameObject.Find("star sound").GetComponent<AudioSource>().isPlaying);
		GameObject smoke = GameObject.Find("CoinSmoke");
		Assert.Equal(20, smoke.transform.position.x);
		Assert.True(smoke.GetComponent<ParticleSystem>().isPlaying);
		Assert.False(Shown("star2"));
		Assert.False(Shown("star2 marker"));
		Assert.True(Shown("star1 marker"));
		// A second touch of the same star leaves the count at 1.
		Run("touch star2");
		Assert.Equal(1, BodyTrigger.Star);
	}

	[Fact]
	public void FansPipesAndFallingGround()
	{
		Race();
		Run("touch fan", "wait 0.1", "leave fan");
		float lifted = Body.velocity.y;
		Assert.True(lifted > 0);
		Run("wait 0.1");
		// Once the bike leaves the fan, its vertical speed stays as the fan left it for the next
		// 0.1 s.
		Assert.Equal(lifted, Body.velocity.y);
		Run("touch fan2", "wait 0.02", "leave fan2");
		Assert.True(Body.velocity.x < 0);

		Run("touch pipe");
		Assert.Equal("pipe see-through", PipeMaterial);
		// A front wheel trigger exit alone keeps the pipe see-through; only the bike leaving
		// restores it.
		GameObject.Find("front wheel").SendMessage("OnTriggerExit", GameObject.Find("pipe").GetComponent<Collider>());
		Assert.Equal("pipe see-through", PipeMaterial);
		Run("leave pipe");
		Assert.Equal("pipe", PipeMaterial);

		// The ground's constraints are released within 0.4 s, and the ground is gone 2 s later.
		Run("hit ground", "wait 0.4");
		Assert.Equal(RigidbodyConstraints.None, GameObject.Find("ground").GetComponent<Rigidbody>().constraints);
		Run("wait 2");
		Assert.False(Shown("ground"));
	}

	[Fact]
	public void LandmineCrashesAndFailsTheLevel()
	{
		Race();
		// A mine crash requests a video ad at once but holds the fail panel back. After 1.8 s
		// more, held throttle still leaves horizontal speed at 0.
		string output = Run("touch landmine", "wait 0.3");
		Assert.True(Motorcycle_Controller.crash);
		Assert.True(Shown("explosion"));
		Assert.False(Shown("mine"));
		Assert.True(GameObject.Find("explosion sound").GetComponent<AudioSource>().isPlaying);
		Assert.Contains("ad: video", output);
		Assert.False(Shown("HUD"));
		Assert.False(Shown("LevelFailPanel"));
		Run("click AccButton true", "wait 1.8");
		Assert.Equal(0, Body.velocity.x);
		Assert.True(Shown("LevelFailPanel"));
	}

	[Fact]
	public void ContinueRestartsFromTheCheckpointOrTheStart()
	{
		Save("lives", 2);
		Race();
		// Continuing after a checkpoint puts the bike back at x 30 and keeps stars already taken.
		// Without a checkpoint it goes back to -47 and the stars reset.
		Run("touch star1", "touch checkpoint", "click GameButtonDesign continue", "wait 0.02");
		Assert.Equal(30, X);
		Assert.False(Shown("star1"));
		Assert.Equal(1, BodyTrigger.Star);
		Assert.Equal("3 / x 3", Lives);

		Run("click GameButtonDesign restart", "wait 0.02", "touch star1", "click GameButtonDesign continue", "wait 0.02");
		Assert.Equal(-47, X);
		Assert.True(Shown("star1"));
		Assert.Equal(0, BodyTrigger.Star);
		Assert.Equal("1 / x 1", Lives);
		Assert.Equal(1, PlayerPrefs.GetInt("lives"));
	}

	[Fact]
	public void FinishStopsTheClockSavesStarsAndUnlocksTheNextLevel()
	{
		Race();
		// The clock freezes at the finish, and the complete panel appears between 1.5 and 2.1 s
		// later. Level 1's two stars are saved under "star0", and "levels" rises to 1.
		Run("touch star1", "touch star3", "wait 1", "touch finish");
		float time = GamePlayDesign.timeS;
		Run("wait 1.5");
		Assert.Equal(time, GamePlayDesign.timeS);
		Assert.False(Shown("LevelCompletePanel"));
		Run("wait 0.6");
		Assert.True(Shown("LevelCompletePanel"));
		Assert.Equal(2, PlayerPrefs.GetInt("star0"));
		Assert.Equal(1, PlayerPrefs.GetInt("levels"));
	}

	[Fact]
	public void FinishKeepsTheBestAndUnlocksNoFurtherThanTheLastLevel()
	{
		// At level 30 "levels" stays at 29 and the better saved star count of 3 is kept; finishing
		// an earlier level never lowers "levels".
		Save("levels", 29);
		Save("star29", 3);
		Race(30);
		Run("touch star1", "touch finish");
		Assert.Equal(29, PlayerPrefs.GetInt("levels"));
		Assert.Equal(3, PlayerPrefs.GetInt("star29"));
		Race(2);
		Run("touch finish");
		Assert.Equal(29, PlayerPrefs.GetInt("levels"));
	}

	[Fact]
	public void RaceButtons()
	{
		Save("lives", 5);
		Race();
		Run("touch star1", "touch checkpoint", "click GameButtonDesign restart", "wait 0.02");
		Assert.Equal(-47, X);
		Assert.Equal(0, BodyTrigger.Star);
		Assert.True(Shown("star1"));
		Assert.Equal("2 / x 2", Lives);

		Run("click rewardFail");
		// The fail panel's child at index 7 is the reward panel that rewardFail opens and close
		// hides.
		Assert.True(Game.LevelFailPanel.transform.GetChild(7).gameObject.activeSelf);
		Run("click GameButtonDesign close");
		Assert.False(Game.LevelFailPanel.transform.GetChild(7).gameObject.activeSelf);
		// Store links print "open" lines, and home requests a video ad and loads scene 0 with the
		// new game panel.
		string output = Run("click GameButtonDesign link1", "click GameButtonDesign link2", "click GameButtonDesign home", "wait 0.02");
		Assert.Contains("open https://play.google.com/store/apps/details?id=com.example.jeep.jungle.sim.hunting", output);
		Assert.Contains("open https://play.google.com/store/apps/details?id=com.example.modern.fury.gun.shooting", output);
		Assert.Contains("ad: video", output);
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(Shown("NewGamePanel"));

		Race();
		Run("click GameButtonDesign nextr", "wait 0.02");
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(Shown("LevelSelctionPanel"));
		Assert.False(Shown("NewGamePanel"));
	}

	[Fact]
	public void VideoAtZeroLivesGivesOneBack()
	{
		Race();
		// Two continues from the default 2 lives reach zero, which swaps the continue button for
		// the video button. Watching the video gives one life back and hides the fail panel's
		// child at index 6.
		Run("click GameButtonDesign continue", "wait 0.02", "click GameButtonDesign continue", "wait 0.02");
		Assert.False(Game.ContAndrewardVideoButton[0].activeSelf);
		Assert.True(Game.ContAndrewardVideoButton[1].activeSelf);
		Run("click GameButtonDesign watchvideo");
		Assert.Equal(1, MainMenu.Currentlives);
		Assert.True(Game.ContAndrewardVideoButton[0].activeSelf);
		Assert.False(Game.ContAndrewardVideoButton[1].activeSelf);
		Assert.False(Game.LevelFailPanel.transform.GetChild(6).gameObject.activeSelf);
	}

	[Fact]
	public void PauseStopsTheRaceUntilResumed()
	{
		Race();
		// Pausing requests a video ad, and the clock stays at 0 while paused. After resuming, 1.1
		// s of play reads 1.
		Assert.Contains("ad: video", Run("click LevelPause"));
		Assert.True(Shown("LevelPausePanel"));
		Assert.False(Shown("HUD"));
		Run("wait 2");
		Assert.Equal(0, GamePlayDesign.timeS);
		Run("click LevelResume", "wait 1.1");
		Assert.False(Shown("LevelPausePanel"));
		Assert.Equal(1, GamePlayDesign.timeS);
	}

	[Fact]
	public void BoughtLivesAreSavedAndTheRaceReloads()
	{
		Race();
		// The in-app reward saves 10 lives and reloads the race, so the countdown starts again at
		// "3".
		Run("click InappReward", "wait 0.02");
		Assert.Equal(10, PlayerPrefs.GetInt("lives"));
		Assert.Equal("10 / x 10", Lives);
		Assert.Equal("3", Text("countdown"));
	}
}
