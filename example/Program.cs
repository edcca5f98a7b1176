/*
 * Drives the game from typed commands: it registers the scene builders, queues scene 0 and runs
 * one frame so the menu is built before the first line is read. Each line goes to Do, which
 * dispatches on its first word to reflective clicks, whole frames of Step seconds, input changes,
 * contact messages between the bike and a named object, or printouts of the scene tree and saved
 * preferences. An exception from a command is printed and reading continues.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

// The host's part: loads the menu, then turns typed commands into a player's clicks, keys and
// contacts, and runs the frames.
public static class Program
{
	/// <summary>
	/// Seconds per frame: "wait 1.1" runs Math.Round(1.1 / 0.02) = 55 frames.
	/// </summary>
	public const float Step = 0.02f;

	public static void Main()
	{
		Scenes.Register();
		Application.LoadLevel(0);
		PlayerLoop.Frame(Step);
		for (string line; !Application.hasQuit && (line = Console.ReadLine()) != null && line.Trim() != "quit";)
		{
			try
			{
				Do(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	public static void Do(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// name rejoins every word after the first, so object names with spaces survive; click
		// reads the second and third words separately instead.
		string what = words.FirstOrDefault(), name = string.Join(' ', words.Skip(1));
		if (what == "click")
			Click(words[1], words.Length > 2 ? words[2] : null);
		else if (what == "wait")
			for (int i = (int)Math.Round(Number(name) / Step); i > 0; i--)
				PlayerLoop.Frame(Step);
		else if (what == "key" && name == "escape")
		{
			// The press only becomes visible to GetKeyDown in the next frame, so one frame is run
			// at once.
			Input.Press(KeyCode.Escape);
			PlayerLoop.Frame(Step);
		}
		else if (what == "tilt")
			Input.acceleration = new Vector3(Number(name), 0, 0);
		else if (what == "touch" || what == "leave" || what == "hit")
			Meet(what, name);
		else if (what == "show" && words.Length > 1)
		{
			GameObject found = Find(name);
			if (found != null)
				Show(found.transform, "");
		}
		else if (what == "show")
			foreach (Transform root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
				Show(root, "");
		else if (what == "prefs")
			foreach (var pref in PlayerPrefs.saved)
				Console.WriteLine(pref.Key + "=" + pref.Value);
		else if (what == "ads" && (name == "on" || name == "off"))
			Advertisement.ready = name == "on";
		else
			Console.WriteLine("unknown command: " + line);
	}

	static GameObject Find(string name)
	{
		GameObject found = GameObject.Find(name);
		if (found == null)
			Console.WriteLine("no " + name + " here");
		return found;
	}

	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	// Calls that public method of the scene's scripts, as a UI button would.
	static void Click(string method, string argument)
	{
		// DeclaredOnly keeps to methods the script's own class declares, so inherited members such
		// as Invoke are never hit; every active script declaring the name is called.
		var targets = Object.FindObjectsOfType<MonoBehaviour>()
			.Select(script => (script, m: script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)))
			.Where(t => t.m != null).ToList();
		if (targets.Count == 0)
			Console.WriteLine("no script has " + method);
		foreach (var (script, m) in targets)
			m.Invoke(script, BindingFlags.DoNotWrapExceptions, null,
				m.GetParameters().Select(p => Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray(), null);
	}

	// The bike meets an object: its wheels and body in turn, then the object's own scripts.
	static void Meet(string what, string name)
	{
		// This is the first active object tagged OurPlayer; if none is active, bike.transform
		// below throws and Main prints the error.
		GameObject bike = GameObject.FindGameObjectWithTag("OurPlayer"), thing = Find(name);
		if (thing == null)
			return;
		Collider collider = thing.GetComponent<Collider>() ?? thing.AddComponent<Collider>();
		string message = what == "touch" ? "OnTriggerEnter" : what == "leave" ? "OnTriggerExit" : "OnCollisionEnter";
		object contact = what == "hit" ? new Collision { gameObject = thing } : collider;
		foreach (Transform part in bike.transform)
			if (thing != null && (what != "hit" || part.gameObject.name.EndsWith("wheel")))
				part.gameObject.SendMessage(message, contact);
		if (thing != null && what != "hit")
			thing.SendMessage(message, bike.GetComponent<Collider>());
	}

	static void Show(Transform t, string indent)
	{
		GameObject o = t.gameObject;
		string line = indent + o.name;
		if (o.GetComponent<Text>() != null)
			line += " \"" + o.GetComponent<Text>().text + "\"";
		if (o.GetComponent<Button>() != null)
			line += o.GetComponent<Button>().interactable ? " [on]" : " [off]";
		if (o.GetComponent<Image>() != null)
			line += " sprite: " + o.GetComponent<Image>().sprite?.name;
		if (o.GetComponent<Renderer>() != null)
			line += " material: " + o.GetComponent<Renderer>().material?.name;
		// x is printed only when nonzero, and inactive children are skipped, though the starting
		// object is printed either way.
		if (t.position.x != 0)
			line += " x=" + t.position.x.ToString("0.##", CultureInfo.InvariantCulture);
		Console.WriteLine(line);
		foreach (Transform child in t)
			if (child.gameObject.activeSelf)
				Show(child, indent + "  ");
	}
}
