using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's scenes as a player would, through the host's own commands.
public abstract class Play
{
	protected Play()
	{
		PlayerPrefs.saved.Clear();
		Advertisement.ready = true;
		Advertisement.result = ShowResult.Finished;
		Time.timeScale = 1;
		Input.acceleration = new Vector3();
		GamePlayDesign.isLevelComplete = false;
		MainMenu.CurrentBike = 0;
		Scenes.Register();
	}

	protected static void Load(int scene)
	{
		Application.LoadLevel(scene);
		PlayerLoop.Frame(Program.Step);
	}

	// From the menu into the race on floor 1, past the countdown.
	protected static void Race(int level = 1)
	{
		Load(0);
		Run("click EnviroSelection 1", "click LevelSelection " + level, "wait 4");
	}

	protected static string Output(Action act)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			act();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	protected static string Run(params string[] commands) => Output(() => Array.ForEach(commands, Program.Do));

	protected static void Save(string key, int value) => PlayerPrefs.SetInt(key, value);

	protected static bool Shown(string name) => GameObject.Find(name) != null;

	protected static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

	// The race's lives labels, shown with the HUD or on the fail panel.
	protected static string Lives => GamePlayDesign.Instance.lives[0].text + " / " + GamePlayDesign.Instance.lives[1].text;

	protected static GameObject Bike => GameObject.FindGameObjectWithTag("OurPlayer");
}
