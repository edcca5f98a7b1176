/*
 * Drives the main menu scene: Start restores coins, lives, control and music settings and level
 * progress from PlayerPrefs, and editor-wired buttons pass string names to MainMenuButtons, which
 * switches panels. The Escape key and the back buttons share BackPressOperations, which steps back
 * one screen depending on which panel is active. The garage moves a private bikeIndex through the
 * Bikes models and the store's matching preview children, and buying or selecting a bike saves it
 * to PlayerPrefs. Static fields such as CurrentLevel, CurrentBike, Currentlives and floorNo keep
 * their values when LevelSelection loads the next scene.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

	public GameObject NewGamePanel;
	public GameObject NewEnviroPanel;
	public GameObject LevelSelctionPanel;
	public GameObject garagePanel;
	public GameObject[] LevelChildSelctionPanel;
	public GameObject StoreUpgradePanel;
	public GameObject QuitPanel;
	public GameObject Bikecylinder;
	public GameObject BikePaltform;
	public GameObject settingPanel;
	public GameObject ad1;
	public GameObject LoadingPanel;
	public Text hintsText;
	public GameObject backed;
	public GameObject rewardbutton;
	public GameObject removeLives;
	/// <summary>
	/// Set true once a rewarded video has paid out coins; Start clears it each time the menu loads.
	/// </summary>
	public static bool isrewardCoins;
	public Button musicButton;
	bool isMusic;
	public Sprite[] MusicOnOffSprite;
	bool isGarage;
	public Sprite[] LevelStarSprite;

	public string Zone = "rewardedVideo"; //enter the zone Id that you configured earlier

	public static int CurrentBike;
	/// <summary>
	/// Lives for the next run: a base of 2, 4 or 8 for bike index 0, 1 or anything higher, plus
	/// ReusableLives. Both the select button and LevelSelection set it.
	/// </summary>
	public static int Currentlives;

	/// <summary>
	/// Mirrors the saved "lives" pref; Start and SetLives refresh it.
	/// </summary>
	public static int ReusableLives;


	/// <summary>
	/// Environment chosen in EnviroSelection; being static, it keeps its value across the scene
	/// load.
	/// </summary>
	public static int floorNo = 0;
	/// <summary>
	/// Hint strings that the hints coroutine picks from at random.
	/// </summary>
	public string[] temp;
	public Button Handle;
	public Button Gravity;
	public GameObject ControlObj;
	bool isControl;

	static MainMenu instance;
	public static int CurrentLevel = 1;

	public Text backText;

	/// <summary>
	/// Finds the scene's MainMenu the first time it is read and caches it; with no MainMenu in the
	/// scene it returns null and searches again on the next read.
	/// </summary>
	public static MainMenu Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<MainMenu>();
			}
			return instance;
		}
	}

	public Text coinsText;
	public Text LivesText;

	// Use this for initialization
	void Start()
	{

		AdsManager.Instance.showBanner();
		// The default of 0 gives a fresh install no saved lives.
		ReusableLives = PlayerPrefs.GetInt("lives", 0);
		LivesText.text = ReusableLives + " Lives";
		// Clears the three star flags and the star count so nothing collected in an earlier run
		// carries into the menu.
		GamePlayDesign.isStar[0] = false;
		GamePlayDesign.isStar[1] = false;
		GamePlayDesign.isStar[2] = false;
		isrewardCoins = false;
		coinsText.text = PlayerPrefs.GetInt("coins").ToString();
		// Bike 0 is marked owned on every start, so the first bike never has to be bought.
		PlayerPrefs.SetInt("bike0", 1);
		BodyTrigger.Star = 0;
		isGarage = false;
		GamePlayDesign.isCheckPointCollected = false;
		// Only the first bike model is shown at start, matching bikeIndex 0, while the store
		// preview shows the child of the saved bike.
		foreach (GameObject item in Bikes)
		{
			item.SetActive(false);
		}

		Bikes[0].SetActive(true);
		StoreUpgradePanel.transform.GetChild(0).GetChild(PlayerPrefs.GetInt("bikes")).gameObject.SetActive(true);

		// Handle is enabled only when the saved "control" string is exactly "true"; any other
		// value, a missing key included, enables Gravity instead.
		Handle.interactable = PlayerPrefs.GetString("control") == "true";
		Gravity.interactable = PlayerPrefs.GetString("control") != "true";
		isControl = Handle.interactable;

		// isAccelerometer always matches Handle.interactable; the control toggle keeps the same
		// rule.
		if (!Handle.interactable)
		{
			isAccelerometer = false;
		}
		else
		{
			isAccelerometer = true;
		}
		// A stored music value of 0, also the default when unset, means sound on; any other value
		// pauses the AudioListener for the whole game.
		if (PlayerPrefs.GetInt("music") == 0)
		{
			isMusic = true;
			musicButton.image.sprite = MusicOnOffSprite[0];
			AudioListener.pause = false;
		}
		else
		{
			isMusic = false;
			musicButton.image.sprite = MusicOnOffSprite[1];
			AudioListener.pause = true;
		}
		// Unlocks every level up to and including the saved "levels" index. Indices 0-14 map to
		// buttons on the first page and 15 onward to the second page at i - 15; level 17, for
		// example, is child 2 of page two. A button's first three children are its star icons, lit
		// in turn once the saved "star"+i count reaches 1, 2 and 3.
		for (int i = 0; i <= PlayerPrefs.GetInt("levels"); i++)
		{
			if (i < 15)
			{
				LevelChildSelctionPanel[0].transform.GetChild(i).GetComponent<Button>().interactable = true;
				print(i + " : " + PlayerPrefs.GetInt("star" + i));
				if (PlayerPrefs.GetInt("star" + i) >= 1)
				{
					LevelChildSelctionPanel[0].transform.GetChild(i).GetChild(0).GetComponent<Image>().sprite = LevelStarSprite[1];
				}
				if (PlayerPrefs.GetInt("star" + i) >= 2)
				{
					LevelChildSelctionPanel[0].transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = LevelStarSprite[1];
				}
				if (PlayerPrefs.GetInt("star" + i) >= 3)
				{
					LevelChildSelctionPanel[0].transform.GetChild(i).GetChild(2).GetComponent<Image>().sprite = LevelStarSprite[1];
				}
			}
			else
			{
				LevelChildSelctionPanel[1].transform.GetChild(i - 15).GetComponent<Button>().interactable = true;
				print(i + " : " + PlayerPrefs.GetInt("star" + i));
				if (PlayerPrefs.GetInt("star" + i) >= 1)
				{
					LevelChildSelctionPanel[1].transform.GetChild(i - 15).GetChild(0).GetComponent<Image>().sprite = LevelStarSprite[1];
				}
				if (PlayerPrefs.GetInt("star" + i) >= 2)
				{
					LevelChildSelctionPanel[1].transform.GetChild(i - 15).GetChild(1).GetComponent<Image>().sprite = LevelStarSprite[1];
				}
				if (PlayerPrefs.GetInt("star" + i) >= 3)
				{
					LevelChildSelctionPanel[1].transform.GetChild(i - 15).GetChild(2).GetComponent<Image>().sprite = LevelStarSprite[1];
				}
			}
		}
		// Hides the star icons on each button still locked, so locked levels show no stars on
		// either page.
		for (int i = 0; i < 15; i++)
		{
			if (!LevelChildSelctionPanel[0].transform.GetChild(i).GetComponent<Button>().interactable)
			{
				LevelChildSelctionPanel[0].transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
				LevelChildSelctionPanel[0].transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
				LevelChildSelctionPanel[0].transform.GetChild(i).GetChild(2).gameObject.SetActive(false);
			}
		}
		for (int i = 0; i < 15; i++)
		{
			if (!LevelChildSelctionPanel[1].transform.GetChild(i).GetComponent<Button>().interactable)
			{
				LevelChildSelctionPanel[1].transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
				LevelChildSelctionPanel[1].transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
				LevelChildSelctionPanel[1].transform.GetChild(i).GetChild(2).gameObject.SetActive(false);
			}
		}
		// After a finished level, the menu opens on level selection instead of the main panel.
		if (GamePlayDesign.isLevelComplete)
		{
			NewGamePanel.SetActive(false);
			NewEnviroPanel.SetActive(false);
			LevelSelctionPanel.SetActive(true);
		}
		StartCoroutine(hints());
	}

	public void testAds()
	{
	}

	// Update is called once per frame
	void Update()
	{
		if (Advertisement.IsReady())
		{
			rewardbutton.SetActive(true);
		}
		else
		{
			rewardbutton.SetActive(false);
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			BackPressOperations();
		}
		// Turns the bike display 0.35 degrees around Y each frame, so its speed follows the frame
		// rate.
		Bikecylinder.transform.eulerAngles += new Vector3(0, 0.35f, 0);
	}

	/// <summary>
	/// Dispatches menu buttons by the string set on each in the editor. Every call first clears
	/// isGarage, so a name that matches no branch only does that.
	/// </summary>
	public void MainMenuButtons(string ButtonName)
	{
		isGarage = false;
		if (ButtonName == "career")
		{
			NewGamePanel.SetActive(false);
			NewEnviroPanel.SetActive(true);
			LevelSelctionPanel.SetActive(false);
			removeLives.SetActive(false);

		}
		else if (ButtonName == "garage")
		{
			isGarage = true;
			NewGamePanel.SetActive(false);
			garagePanel.SetActive(true);
			NewEnviroPanel.SetActive(false);
			removeLives.SetActive(false);
			// Shows the model at the current bikeIndex. If that bike is not owned, the select
			// button (store child 3) is disabled and the buy button (child 4) shows the price
			// bikeIndex * 5000; bike 2, for example, costs 10000.
			Bikes[bikeIndex].SetActive(true);
			if (PlayerPrefs.GetInt("bike" + bikeIndex) != 1)
			{
				StoreUpgradePanel.transform.GetChild(3).GetComponent<Button>().interactable = false;
				StoreUpgradePanel.transform.GetChild(4).GetComponent<Button>().gameObject.SetActive(true);
				StoreUpgradePanel.transform.GetChild(4).GetChild(0).GetComponent<Text>().text = (bikeIndex * 5000) + string.Empty;
			}
			else
			{
				StoreUpgradePanel.transform.GetChild(3).GetComponent<Button>().interactable = true;
				StoreUpgradePanel.transform.GetChild(4).GetComponent<Button>().gameObject.SetActive(false);
			}
			print("Garage Opened");
		}
		else if (ButtonName == "setting")
		{
			NewEnviroPanel.SetActive(false);
			NewGamePanel.SetActive(false);
			settingPanel.SetActive(true);
			removeLives.SetActive(false);
		}
		else if (ButtonName == "music")
		{

			isMusic = !isMusic;
			if (isMusic)
			{
				PlayerPrefs.SetInt("music", 0);
				musicButton.image.sprite = MusicOnOffSprite[0];
				AudioListener.pause = false;
			}
			else
			{
				PlayerPrefs.SetInt("music", 1);
				musicButton.image.sprite = MusicOnOffSprite[1];
				AudioListener.pause = true;
			}
		}
		else if (ButtonName == "Lback")
		{
			// Flips between the two level pages; if neither page is active, nothing changes.
			if (LevelChildSelctionPanel[0].activeSelf)
			{
				LevelChildSelctionPanel[0].SetActive(false);
				LevelChildSelctionPanel[1].SetActive(true);
			}
			else if (LevelChildSelctionPanel[1].activeSelf)
			{
				LevelChildSelctionPanel[0].SetActive(true);
				LevelChildSelctionPanel[1].SetActive(false);
			}
		}
		else if (ButtonName == "back")
		{
			BackPressOperations();
		}
		else if (ButtonName == "control")
		{
			// isControl is restored from prefs in Start, so each press switches the controls.
			isControl = !isControl;
			Handle.interactable = isControl;
			Gravity.interactable = !isControl;
			PlayerPrefs.SetString("control", isControl ? "true" : "false");
			if (!Handle.interactable)
			{
				isAccelerometer = false;
			}
			else
			{
				isAccelerometer = true;
			}
		}
		else if (ButtonName == "adclose")
		{
			ad1.SetActive(false);
		}
		else if (ButtonName == "nextB")
		{
			print("NExt Button clicked");
			// Hides all models and previews, then steps bikeIndex forward with wraparound (with
			// three bikes, index 2 goes to 0). The model, preview and ownership check then follow
			// the same rules as opening the garage.
			foreach (GameObject item in Bikes)
			{
				item.SetActive(false);
			}
			foreach (Transform item in StoreUpgradePanel.transform.GetChild(0))
			{
				item.gameObject.SetActive(false);
			}

			isGarage = true;
			bikeIndex++;
			if (bikeIndex > Bikes.Length - 1)
			{
				bikeIndex = 0;
			}

			Bikes[bikeIndex].SetActive(true);
			StoreUpgradePanel.transform.GetChild(0).GetChild(bikeIndex).gameObject.SetActive(true);
			if (PlayerPrefs.GetInt("bike" + bikeIndex) != 1)
			{
				StoreUpgradePanel.transform.GetChild(3).GetComponent<Button>().interactable = false;
				StoreUpgradePanel.transform.GetChild(4).GetComponent<Button>().gameObject.SetActive(true);
				StoreUpgradePanel.transform.GetChild(4).GetChild(0).GetComponent<Text>().text = (bikeIndex * 5000) + string.Empty;
			}
			else
			{
				StoreUpgradePanel.transform.GetChild(3).GetComponent<Button>().interactable = true;
				StoreUpgradePanel.transform.GetChild(4).GetComponent<Button>().gameObject.SetActive(false);
			}
		}
		else if (ButtonName == "prevB")
		{
			foreach (GameObject item in Bikes)
			{
				item.SetActive(false);
			}
			foreach (Transform item in StoreUpgradePanel.transform.GetChild(0))
			{
				item.gameObject.SetActive(false);
			}

			isGarage = true;
			// Steps back with wraparound, so index 0 goes to the last bike.
			bikeIndex--;
			if (bikeIndex < 0)
			{
				bikeIndex = Bikes.Length - 1;
			}

			Bikes[bikeIndex].SetActive(true);
			StoreUpgradePanel.transform.GetChild(0).GetChild(bikeIndex).gameObject.SetActive(true);
			if (PlayerPrefs.GetInt("bike" + bikeIndex) != 1)
			{
				StoreUpgradePanel.transform.GetChild(3).GetComponent<Button>().interactable = false;
				StoreUpgradePanel.transform.GetChild(4).GetComponent<Button>().gameObject.SetActive(true);
				StoreUpgradePanel.transform.GetChild(4).GetChild(0).GetComponent<Text>().text = (bikeIndex * 5000) + string.Empty;
			}
			else
			{
				StoreUpgradePanel.transform.GetChild(3).GetComponent<Button>().interactable = true;
				StoreUpgradePanel.transform.GetChild(4).GetComponent<Button>().gameObject.SetActive(false);
			}


		}
		else if (ButtonName == "select")
		{
			NewEnviroPanel.SetActive(false);
			StoreUpgradePanel.SetActive(false);
			NewGamePanel.SetActive(true);

			// Saves the choice and computes lives at once; bike 1 with 3 saved lives, for example,
			// gives 4 + 3 = 7.
			PlayerPrefs.SetInt("bikes", bikeIndex);
			CurrentBike = bikeIndex;
			Currentlives = bikeIndex == 0 ? 2 : bikeIndex == 1 ? 4 : 8;
			Currentlives += ReusableLives;
		}
		else if (ButtonName == "sound")
		{
			BackPressOperations();
		}
		else if (ButtonName == "purchase")
		{

			isGarage = true;
			print(bikeIndex + ":" + (bikeIndex * 5000));
			// Buys the bike at bikeIndex when the saved coins cover bikeIndex * 5000: it marks the
			// bike owned, enables select, hides the buy button and takes off the price, so bike 0
			// costs nothing. With too few coins, store child 5 is shown and HideCoins hides it
			// again one second later.
			if (PlayerPrefs.GetInt("coins") >= (bikeIndex * 5000))
			{
				StoreUpgradePanel.transform.GetChild(4).gameObject.SetActive(false);
				StoreUpgradePanel.transform.GetChild(3).GetComponent<Button>().interactable = true;
				PlayerPrefs.SetInt("bike" + bikeIndex, 1);
				PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - (bikeIndex * 5000));
				coinsText.text = PlayerPrefs.GetInt("coins").ToString();
			}

			else
			{

				StoreUpgradePanel.transform.GetChild(5).gameObject.SetActive(true);
				Invoke("HideCoins", 1.0f);
			}

		}
		else if (ButtonName == "quit")
		{
			NewGamePanel.SetActive(false);
			QuitPanel.SetActive(true);
			removeLives.SetActive(false);
		}

		else if (ButtonName == "quitYes")
		{
			Application.Quit();
		}
		else if (ButtonName == "close")
		{
			// Hides the same NewGamePanel child that rewardFail shows.
			NewGamePanel.transform.GetChild(10).gameObject.SetActive(false);
		}

		else if (ButtonName == "reward")
		{
			ShowOptions options = new ShowOptions();
			// HandleShowResult receives the outcome of the video.
			options.resultCallback = HandleShowResult;
			Advertisement.Show(Zone, options);
		}
		else if (ButtonName == "rateUs")
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.appone");
		}
		else if (ButtonName == "GameLink1")
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.apptwo");
		}
		else if (ButtonName == "GameLink2")
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.appthree");
		}
	}
	private void HandleShowResult(ShowResult result)
	{
		// Coins are granted one second after a finished video; a skipped or failed one gives none.
		if (result == ShowResult.Finished)
		{
			Invoke("rewardCoins", 1f);
		}
	}
	/// <summary>
	/// Adds 100 coins to the saved total and refreshes the label. It is called by name through
	/// Invoke, so renaming it stops the reward.
	/// </summary>
	public void rewardCoins()
	{
		PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + 100);
		coinsText.text = PlayerPrefs.GetInt("coins").ToString();
		isrewardCoins = true;




	}
	public void rewardFail()
	{
		NewGamePanel.transform.GetChild(10).gameObject.SetActive(true);
	}

	/// <summary>
	/// Re-reads the saved "lives" pref into both the label and ReusableLives, keeping the two in
	/// step after the pref changes.
	/// </summary>
	public void SetLives()
    {
		LivesText.text = PlayerPrefs.GetInt("lives") + " Lives";
		ReusableLives = PlayerPrefs.GetInt("lives", 0);
	}

	/// <summary>
	/// Invoked by name one second after a failed purchase.
	/// </summary>
	void HideCoins()
	{
		StoreUpgradePanel.transform.GetChild(5).gameObject.SetActive(false);
	}
	/// <summary>
	/// Stores the chosen environment in floorNo and moves on to level selection.
	/// </summary>
	public void EnviroSelection(int floor)
	{
		floorNo = floor;
		NewGamePanel.SetActive(false);
		NewEnviroPanel.SetActive(false);
		LevelSelctionPanel.SetActive(true);
		removeLives.SetActive(false);
	}

	/// <summary>
	/// Starts loading the next scene in build order in the background and shows the loading panel
	/// meanwhile. Lives are worked out from the saved bike, not bikeIndex, with the same 2, 4 or 8
	/// rule plus ReusableLives, so the value is right even when the garage was not opened this
	/// session.
	/// </summary>
	public void LevelSelection(int levelNum)
	{
		CurrentLevel = levelNum;
		Application.LoadLevelAsync(Application.loadedLevel + 1);
		LoadingPanel.SetActive(true);
		Currentlives = PlayerPrefs.GetInt("bikes", 0) == 0 ? 2 : PlayerPrefs.GetInt("bikes", 0) == 1 ? 4 : 8;
		Currentlives += ReusableLives;
		AdsManager.Instance.ShowInterstitial();
	}

	/// <summary>
	/// Checks the panels in a fixed order and acts only on the first active one. From the main
	/// panel it opens the quit prompt; from each other panel it returns to the previous screen.
	/// </summary>
	void BackPressOperations()
	{
		if (NewGamePanel.activeSelf)
		{
			AdsManager.Instance.Exit();
			print("Quit Called");
			NewGamePanel.SetActive(false);
			NewEnviroPanel.SetActive(false);
			QuitPanel.SetActive(true);

			backed.SetActive(false);
			removeLives.SetActive(false);
		}
		else if (NewEnviroPanel.activeSelf)
		{
			NewEnviroPanel.SetActive(false);
			garagePanel.SetActive(false);
			NewGamePanel.SetActive(true);
			removeLives.SetActive(true);
		}

		else if (garagePanel.activeSelf)
		{
			garagePanel.SetActive(false);
			NewGamePanel.SetActive(true);
			removeLives.SetActive(true);
		}
		else if (LevelSelctionPanel.activeSelf)
		{
			LevelSelctionPanel.SetActive(false);
			NewEnviroPanel.SetActive(true);
			NewGamePanel.SetActive(false);
			removeLives.SetActive(true);
		}

		else if (StoreUpgradePanel.activeSelf)
		{
			// Leaving the store resets bikeIndex, so the garage reopens on the first bike.
			StoreUpgradePanel.SetActive(false);
			LevelSelctionPanel.SetActive(true);
			backText.text = "LEVELS";
			bikeIndex = 0;
		}
		else if (QuitPanel.activeSelf)
		{
			QuitPanel.SetActive(false);
			NewGamePanel.SetActive(true);
			backed.SetActive(true);
			removeLives.SetActive(true);
		}
		else if (settingPanel.activeSelf)
		{
			settingPanel.SetActive(false);
			NewGamePanel.SetActive(true);
		}
	}
	public void Rateus()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.appfour");
	}

	IEnumerator hints()
	{
		while (true)
		{
			// Any hint can be picked, the last one included. An empty temp array would fail on
			// indexing.
			hintsText.text = temp[UnityEngine.Random.Range(0, temp.Length)];
			yield return new WaitForSeconds(3f);
			hintsText.text = temp[UnityEngine.Random.Range(0, temp.Length)];
		}
	}

	/// <summary>
	/// Index into Bikes and into the store's preview children, so the two lists must line up. The
	/// next and previous buttons keep it within the bounds of Bikes.
	/// </summary>
	int bikeIndex = 0;
	public GameObject[] Bikes;

	/// <summary>
	/// Being static, the chosen control scheme keeps its value after this scene is left.
	/// </summary>
	public static bool isAccelerometer;
}
