/*
 * Builds the menu and race scenes as trees of plain objects, wiring references straight into the
 * MainMenu and GamePlayDesign fields the scripts read. Register hands both builders to the player
 * loop by build index, and a builder runs when a frame finds a load pending, after the previous
 * scene's objects are destroyed. Names, child order, tags, active flags and x positions set here
 * are what the tests and the host's commands find objects by.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

// The host's part: builds the two scenes in code, with just what the scripts reach. Blank objects
// stand for art.
public static class Scenes
{
	/// <summary>
	/// Index 0 is the menu and 1 the race, as Application.LoadLevel expects.
	/// </summary>
	public static void Register() => PlayerLoop.scenes = new Action[] { Menu, Race };

	static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
	{
		GameObject made = new GameObject(name) { tag = tag };
		// Parenting comes before activation, and the parent setter keeps the world position, so a
		// new object sits at x 0 until At moves it.
		made.transform.parent = parent?.transform;
		made.SetActive(active);
		return made;
	}

	static T Make<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() =>
		Make(name, parent, active).AddComponent<T>();

	static GameObject At(GameObject made, float x)
	{
		made.transform.position = new Vector3(x, 0, 0);
		return made;
	}

	/// <summary>
	/// Sprites carry only a name, which is what the tests and Show compare.
	/// </summary>
	static Sprite[] Sprites(params string[] names) => names.Select(n => new Sprite { name = n }).ToArray();

	static void Menu()
	{
		// Each scene gets its own AdsManager, since loading destroys every object of the previous
		// scene.
		Make<AdsManager>("AdsManager");
		MainMenu menu = Make<MainMenu>("MainMenu");
		GameObject bar = Make("TopBar");
		menu.coinsText = Make<Text>("coins", bar);
		menu.LivesText = Make<Text>("lives", bar);
		menu.backed = Make("back", bar);
		menu.backText = Make<Text>("backText", menu.backed);
		menu.hintsText = Make<Text>("hint", bar);
		menu.temp = new[] { "Hold accelerate on the ramps", "Lean back to land on the rear wheel", "Stars count at the finish" };
		menu.NewGamePanel = Make("NewGamePanel");
		foreach (string button in new[] { "career", "garage", "setting", "quit", "rateUs", "GameLink1", "GameLink2" })
			Make(button, menu.NewGamePanel);
		menu.rewardbutton = Make("reward", menu.NewGamePanel);
		menu.removeLives = Make("removeLives", menu.NewGamePanel);
		menu.ad1 = Make("ad1", menu.NewGamePanel);
		Make("reward failed", menu.NewGamePanel, false);
		menu.NewEnviroPanel = Make("NewEnviroPanel", active: false);
		menu.LevelSelctionPanel = Make("LevelSelctionPanel", active: false);
		menu.LevelStarSprite = Sprites("star off", "star on");
		// Two pages of 15 level buttons, named level 1 to level 30, each locked and holding three
		// star images on the first sprite; only the first page starts active.
		menu.LevelChildSelctionPanel = new GameObject[2];
		for (int page = 0; page < 2; page++)
		{
			menu.LevelChildSelctionPanel[page] = Make("page " + (page + 1), menu.LevelSelctionPanel, page == 0);
			for (int level = 1; level <= 15; level++)
			{
				Button button = Make<Button>("level " + (page * 15 + level), menu.LevelChildSelctionPanel[page]);
				button.interactable = false;
				for (int star = 0; star < 3; star++)
					Make<Image>("star", button.gameObject).sprite = menu.LevelStarSprite[0];
			}
		}
		// The garage and the store are one panel.
		menu.garagePanel = menu.StoreUpgradePanel = Make("StoreUpgradePanel", active: false);
		// Two sets of three bikes, all inactive: display copies under bikes, child 0 of the store
		// panel, and the Bikes array under the platform.
		GameObject shown = Make("bikes", menu.StoreUpgradePanel);
		menu.BikePaltform = Make("BikePaltform");
		menu.Bikecylinder = Make("Bikecylinder", menu.BikePaltform);
		menu.Bikes = new GameObject[3];
		for (int bike = 0; bike < 3; bike++)
		{
			Make("bike " + bike, shown, false);
			menu.Bikes[bike] = Make("bike " + bike, menu.Bikecylinder, false);
		}
		// Child order of the store panel matters: select ends up as child 3, which the tests read.
		Make("nextB", menu.StoreUpgradePanel);
		Make("prevB", menu.StoreUpgradePanel);
		Make<Button>("select", menu.StoreUpgradePanel);
		Make<Text>("price", Make<Button>("purchase", menu.StoreUpgradePanel).gameObject);
		Make<Text>("too few coins", menu.StoreUpgradePanel, false).text = "Not enough coins";
		menu.settingPanel = Make("settingPanel", active: false);
		menu.musicButton = Make<Button>("music", menu.settingPanel);
		// The Image gives Button.image a sprite to swap.
		menu.musicButton.gameObject.AddComponent<Image>();
		menu.MusicOnOffSprite = Sprites("music on", "music off");
		menu.ControlObj = Make("control", menu.settingPanel);
		menu.Handle = Make<Button>("Handle", menu.ControlObj);
		menu.Gravity = Make<Button>("Gravity", menu.ControlObj);
		menu.QuitPanel = Make("QuitPanel", active: false);
		menu.LoadingPanel = Make("LoadingPanel", active: false);
	}

	static void Race()
	{
		Make<AdsManager>("AdsManager");
		GamePlayDesign game = Make("scripts", tag: "scripts").AddComponent<GamePlayDesign>();
		// Both floors and all 30 levels start inactive.
		game.floors = new[] { Make("floor 0", active: false), Make("floor 1", active: false) };
		game.LevelsToEnable = Make("LevelsToEnable");
		for (int level = 1; level <= 30; level++)
			Make("level " + level, game.LevelsToEnable, false);
		Material pipe = new Material { name = "pipe" }, seeThrough = new Material { name = "pipe see-through" };
		game.BikesToEnable = Make("BikesToEnable");
		for (int bike = 0; bike < 3; bike++)
		{
			// Each bike is inactive and tagged OurPlayer, with a collider, a Rigidbody driven by
			// its Motorcycle_Controller, front and rear wheels sharing the two pipe materials, and
			// a body tagged BikeBody carrying BodyTrigger; the host's hit command reaches only the
			// two wheel children.
			GameObject made = Make("bike " + bike, game.BikesToEnable, false, "OurPlayer");
			made.AddComponent<Collider>();
			made.AddComponent<Motorcycle_Controller>().body = made.AddComponent<Rigidbody>();
			foreach (string wheel in new[] { "front wheel", "rear wheel" })
			{
				Wheels wheels = Make<Wheels>(wheel, made);
				wheels.pipeOrigMat = pipe;
				wheels.pipeTranMat = seeThrough;
			}
			Make("body", made, tag: "BikeBody").AddComponent<BodyTrigger>();
		}
		game.HUD = Make("HUD");
		game.lives = new[] { Make<Text>("lives", game.HUD), Make<Text>("lives x", game.HUD) };
		game.GameTimerText = Make<Text>("time", Make("clock", game.HUD, false));
		game.TimerText = Make<Text>("countdown");
		game.FSignal = Make("signal");
		game.FSignal.AddComponent<Renderer>().material = new Material { name = "red" };
		game.SignalLightGreen = new Material { name = "green" };
		game.LevelFailPanel = Make("LevelFailPanel", active: false);
		// continue comes before watchvideo in ContAndrewardVideoButton, and only continue starts
		// active.
		game.ContAndrewardVideoButton = new[] { Make("continue", game.LevelFailPanel), Make("watchvideo", game.LevelFailPanel, false) };
		foreach (string child in new[] { "home", "restart", "link1", "link2" })
			Make(child, game.LevelFailPanel);
		Make("no reward", game.LevelFailPanel, false);
		Make("video failed", game.LevelFailPanel, false);
		game.LevelCompletePanel = Make("LevelCompletePanel", active: false);
		game.LevelCompleteScore = Make<Text>("score", game.LevelCompletePanel);
		game.BFScore = Make<Text>("BF", game.LevelCompletePanel);
		game.FFScore = Make<Text>("FF", game.LevelCompletePanel);
		game.coinsScore = Make<Text>("coins", game.LevelCompletePanel);
		game.timeScore = Make<Text>("time", game.LevelCompletePanel);
		game.totalScore = Make<Text>("total", game.LevelCompletePanel);
		game.LevelPausePanel = Make("LevelPausePanel", active: false);
		game.Reward = Make("Reward", game.LevelPausePanel);

		// Stars sit at x = star * 40 - 60, so star1 at -20, star2 at 20 and star3 at 60, each
		// tagged by its own name.
		for (int star = 1; star <= 3; star++)
			At(Make("star" + star, tag: "star" + star), star * 40 - 60);
		// The track runs along x: checkpoint 30, landmine 80, fans 100 and 120, pipe 140, ground
		// 160, finish 200.
		At(Make("checkpoint", tag: "checkpoint"), 30);
		At(Make("finish", tag: "finish"), 200);
		GameObject mine = At(Make("landmine", tag: "landmine"), 80);
		mine.AddComponent<landmines>();
		// The mine holds a hidden explosion child ahead of the visible mine child.
		Make("explosion", mine, false);
		Make("mine", mine);
		At(Make("fan", tag: "fan"), 100);
		At(Make("fan2", tag: "fan2"), 120);
		// The pipe's renderer uses the very Material object given to the wheels as pipeOrigMat.
		At(Make("pipe", tag: "pipe"), 140).AddComponent<Renderer>().material = pipe;
		At(Make("ground", tag: "Ground"), 160).AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
		GameObject sounds = Make("AudioSources");
		Make<AudioSource>("star sound", sounds);
		Make<AudioSource>("explosion sound", sounds);
		Make<ParticleSystem>("CoinSmoke");
		CheckPointMap map = Make<CheckPointMap>("minimap");
		// The minimap's markers are its children, one for the bike and one per star.
		map.MPlayer = Make("bike marker", map.gameObject).transform;
		map.MStar1 = Make("star1 marker", map.gameObject).transform;
		map.Mstar2 = Make("star2 marker", map.gameObject).transform;
		map.Mstar3 = Make("star3 marker", map.gameObject).transform;
	}
}
