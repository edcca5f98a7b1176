/*
 * Checks the menu scene end to end: each test seeds saved values, loads build index 0, drives it
 * with command lines in the host's syntax, and reads back texts, which panels show, saved
 * preferences and MainMenu's static fields. Waits are in seconds of 0.02 second frames, so "wait
 * 1.1" means 55 frames.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : Play
{
	static MainMenu Menu => MainMenu.Instance;

	/// <summary>
	/// The index is 0-based across both pages: index 16 is child 1 of the second page, the button
	/// named level 17.
	/// </summary>
	static Transform LevelButton(int index) => Menu.LevelChildSelctionPanel[index / 15].transform.GetChild(index % 15);

	/// <summary>
	/// star is 0 to 2, one of the three images under that button.
	/// </summary>
	static string StarSprite(int index, int star) => LevelButton(index).GetChild(star).GetComponent<Image>().sprite.name;

	[Fact]
	public void OpeningTheMenuRestoresWhatIsSaved()
	{
		Save("lives", 3);
		Save("coins", 700);
		Save("bikes", 2);
		Save("music", 1);
		Save("levels", 16);
		Save("star0", 2);
		Save("star16", 3);
		PlayerPrefs.SetString("control", "true");
		// Every value is saved before the load, so it is in place when the menu first runs.
		string output = Output(() => Load(0));

		Assert.Contains("banner:", output);
		Assert.Equal("3 Lives", Text("lives"));
		Assert.Equal("700", Text("coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("bike0"));
		// Child 0 of the store panel is the bikes display, and its child 2 is bike 2, matching the
		// saved bikes value of 2.
		Assert.True(Menu.StoreUpgradePanel.transform.GetChild(0).GetChild(2).gameObject.activeSelf);
		Assert.True(Menu.Handle.interactable);
		Assert.False(Menu.Gravity.interactable);
		Assert.True(MainMenu.isAccelerometer);
		Assert.True(AudioListener.pause);
		Assert.Equal("music off", Menu.musicButton.image.sprite.name);
		// Saved stars light cumulatively, on both pages; locked levels hide theirs.
		Assert.Equal(new[] { "star on", "star on", "star off" }, new[] { StarSprite(0, 0), StarSprite(0, 1), StarSprite(0, 2) });
		Assert.True(LevelButton(16).GetComponent<Button>().interactable);
		Assert.Equal("star on", StarSprite(16, 2));
		Assert.False(LevelButton(17).GetComponent<Button>().interactable);
		Assert.False(LevelButton(17).GetChild(0).gameObject.activeSelf);

		HashSet<string> hints = new HashSet<string>();
		for (int i = 0; i < 40; i++)
		{
			// Forty frames of 3 seconds give 120 seconds of game time; exactly three distinct hint
			// texts must turn up, so an empty hint would count as a fourth.
			PlayerLoop.Frame(3);
			hints.Add(Text("hint"));
		}
		Assert.Equal(Menu.temp.Length, hints.Count);
	}

	[Fact]
	public void ButtonsAndTheBackKeyMoveBetweenPanels()
	{
		Load(0);
		Run("click MainMenuButtons career");
		Assert.True(Shown("NewEnviroPanel"));
		Assert.False(Shown("NewGamePanel"));
		// EnviroSelection 1 sets floorNo to 1 and opens the first level page; Lback then moves to
		// the second.
		Run("click EnviroSelection 1");
		Assert.Equal(1, MainMenu.floorNo);
		Assert.True(Shown("page 1"));
		Run("click MainMenuButtons Lback");
		Assert.True(Shown("page 2"));
		Assert.False(Shown("page 1"));
		Run("key escape");
		Assert.True(Shown("NewEnviroPanel"));
		Assert.False(Shown("LevelSelctionPanel"));
		Run("click MainMenuButtons back");
		Assert.True(Shown("NewGamePanel"));
		// Two commands in one call; adclose hides ad1.
		Run("click MainMenuButtons setting", "click MainMenuButtons adclose");
		Assert.True(Shown("settingPanel"));
		Assert.False(Menu.ad1.activeSelf);
		Run("key escape");
		Assert.False(Shown("settingPanel"));
		Run("click MainMenuButtons garage", "key escape");
		Assert.False(Shown("StoreUpgradePanel"));
		Assert.True(Shown("NewGamePanel"));

		Run("click MainMenuButtons quit");
		Assert.True(Shown("QuitPanel"));
		Assert.False(Shown("NewGamePanel"));
		Run("key escape");
		Assert.True(Shown("NewGamePanel"));
		// On the main panel escape opens the quit panel; quitYes then calls Application.Quit,
		// whose stub prints the checked line.
		Run("key escape");
		Assert.True(Shown("QuitPanel"));
		Assert.Contains("the game quits", Run("click MainMenuButtons quitYes"));
	}

	[Fact]
	public void MusicSwitchesAndIsSaved()
	{
		Load(0);
		Run("click MainMenuButtons music");
		Assert.Equal(1, PlayerPrefs.GetInt("music"));
		Assert.True(AudioListener.pause);
		Assert.Equal("music off", Menu.musicButton.image.sprite.name);
		Run("click MainMenuButtons music");
		Assert.Equal(0, PlayerPrefs.GetInt("music"));
		Assert.False(AudioListener.pause);
		Assert.Equal("music on", Menu.musicButton.image.sprite.name);
	}

	[Fact]
	public void EachControlPressSwitchesFromTheSavedMode()
	{
		PlayerPrefs.SetString("control", "true");
		Load(0);
		// Each press flips the saved control string, true to false and back, and swaps which of
		// Handle and Gravity is clickable.
		Run("click MainMenuButtons control");
		Assert.Equal("false", PlayerPrefs.GetString("control"));
		Assert.False(Menu.Handle.interactable);
		Assert.True(Menu.Gravity.interactable);
		Assert.False(MainMenu.isAccelerometer);
		Run("click MainMenuButtons control");
		Assert.Equal("true", PlayerPrefs.GetString("control"));
		Assert.True(MainMenu.isAccelerometer);
	}

	[Fact]
	public void GarageBrowsesBuysAndSelects()
	{
		Save("coins", 6000);
		Save("lives", 3);
		Load(0);
		Run("click MainMenuButtons garage");
		Transform store = Menu.StoreUpgradePanel.transform;
		Assert.True(store.GetChild(3).GetComponent<Button>().interactable);
		Assert.False(Shown("purchase"));
		// prevB from bike 0 wraps around to bike 2, priced 10000; select is disabled for a bike
		// not owned.
		Run("click MainMenuButtons prevB");
		Assert.True(Menu.Bikes[2].activeSelf);
		Assert.Equal("10000", Text("price"));
		Assert.False(store.GetChild(3).GetComponent<Button>().interactable);

		Run("click MainMenuButtons purchase");
		Assert.True(Shown("too few coins"));
		Assert.Equal(6000, PlayerPrefs.GetInt("coins"));
		Assert.Equal(0, PlayerPrefs.GetInt("bike2"));
		// The warning hides again within 1.1 seconds.
		Run("wait 1.1");
		Assert.False(Shown("too few coins"));

		// Two nextB steps go 2 to 0 to 1; buying bike 1 leaves 1000 of 6000 coins, so it costs
		// 5000.
		Run("click MainMenuButtons nextB", "click MainMenuButtons nextB");
		Assert.True(Menu.Bikes[1].activeSelf);
		Assert.False(Menu.Bikes[2].activeSelf);
		Run("click MainMenuButtons purchase");
		Assert.Equal("1000", Text("coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("bike1"));
		Assert.False(Shown("purchase"));
		Assert.True(store.GetChild(3).GetComponent<Button>().interactable);

		Run("click MainMenuButtons select");
		Assert.False(Shown("StoreUpgradePanel"));
		Assert.True(Shown("NewGamePanel"));
		Assert.Equal(1, PlayerPrefs.GetInt("bikes"));
		// Bike 1 gives 4 lives on top of the 3 saved.
		Assert.Equal(4 + 3, MainMenu.Currentlives);
	}

	[Fact]
	public void LivesComeFromTheBikePlusTheSavedLives()
	{
		Save("lives", 1);
		Load(0);
		Run("click MainMenuButtons garage", "click MainMenuButtons select");
		// Bike 0 gives 2 plus the saved 1; bike 2, reached by two nextB steps, gives 8 plus 1.
		Assert.Equal(3, MainMenu.Currentlives);
		Run("click MainMenuButtons nextB", "click MainMenuButtons nextB", "click MainMenuButtons select");
		Assert.Equal(9, MainMenu.Currentlives);
		Run("click LevelSelection 1", "wait 0.02");
		Assert.Equal("9 / x 9", Lives);
	}

	[Fact]
	public void RewardVideoGivesCoinsWhileAnAdIsReady()
	{
		Save("coins", 50);
		Load(0);
		Assert.True(Shown("reward"));
		// A finished rewarded video adds 100 coins, 50 to 150; a skipped one adds none.
		Assert.Contains("ad: rewardedVideo", Run("click MainMenuButtons reward", "wait 1.1"));
		Assert.Equal("150", Text("coins"));
		Advertisement.result = ShowResult.Skipped;
		Run("click MainMenuButtons reward", "wait 1.1");
		Assert.Equal("150", Text("coins"));
		// With no ad ready, one frame later the reward button is hidden.
		Run("ads off", "wait 0.02");
		Assert.False(Shown("reward"));

		Save("lives", 4);
		Run("click SetLives");
		Assert.Equal("4 Lives", Text("lives"));
		Assert.Equal(4, MainMenu.ReusableLives);
		Run("click rewardFail");
		Assert.True(Shown("reward failed"));
		Run("click MainMenuButtons close");
		Assert.False(Shown("reward failed"));
	}

	[Fact]
	public void PickingALevelLoadsTheRace()
	{
		Load(0);
		// Choosing level 3 shows the loading panel and an interstitial at once; the race is built
		// on the next frame, with floor 1, level 3 and bike 0.
		string output = Run("click MainMenuButtons career", "click EnviroSelection 1", "click LevelSelection 3");
		Assert.True(Shown("LoadingPanel"));
		Assert.Contains("ad: video", output);
		Run("wait 0.02");
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(Shown("floor 1"));
		Assert.True(Shown("level 3"));
		Assert.False(Shown("level 1"));
		Assert.Equal("bike 0", Bike.name);
		Assert.Equal("2 / x 2", Lives);
	}

	[Fact]
	public void LinksOpenTheStorePages()
	{
		Load(0);
		// Each of the four links prints the store page passed to the Application.OpenURL stub.
		string output = Run("click MainMenuButtons rateUs", "click MainMenuButtons GameLink1", "click MainMenuButtons GameLink2", "click Rateus");
		foreach (string app in new[] { "appone", "apptwo", "appthree", "appfour" })
			Assert.Contains("open https://play.google.com/store/apps/details?id=com.example." + app, output);
	}
}
