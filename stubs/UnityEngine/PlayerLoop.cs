// Stand-in for the Unity engine: the player loop that the host drives, one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
	public static class PlayerLoop
	{
		// The host's scene builders, by build index.
		public static Action[] scenes;
		internal static int? pending;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<(float due, MonoBehaviour owner, Action action)> timers = new List<(float, MonoBehaviour, Action)>();

		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.NextFrame();
			if (pending is int index)
			{
				pending = null;
				objects.ForEach(o => o.destroyed = true);
				objects.Clear();
				Application.loadedLevel = index;
				scenes[index]();
			}
			// Awake, then Start, for each behaviour that is active; again while that activates more.
			for (bool more = true; more;)
			{
				List<MonoBehaviour> asleep = Behaviours().Where(b => !b.awoken).ToList();
				asleep.ForEach(b => { b.awoken = true; Call(b, "Awake", null); });
				List<MonoBehaviour> fresh = Behaviours().Where(b => b.awoken && !b.started).ToList();
				fresh.ForEach(b => { b.started = true; Call(b, "Start", null); });
				more = asleep.Count + fresh.Count > 0;
			}
			// FixedUpdate runs exactly once per frame here, whatever the frame's length; Unity
			// runs it on a fixed timestep, zero or more times per frame.
			Behaviours().ForEach(b => Call(b, "FixedUpdate", null));
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
			{
				// Bodies move by velocity alone, with no gravity, drag, constraints or collisions,
				// unlike Unity's physics.
				body.transform.position += body.velocity * Time.deltaTime;
				body.transform.eulerAngles += body.angularVelocity * Time.deltaTime;
			}
			Behaviours().ForEach(b => Call(b, "Update", null));
			foreach (var timer in timers.Where(t => t.due <= Time.time).ToList())
			{
				timers.Remove(timer);
				if (timer.owner is null || !timer.owner.gone)
					timer.action();
			}
		}

		static List<MonoBehaviour> Behaviours() => Object.FindObjectsOfType<MonoBehaviour>().ToList();

		internal static void After(float seconds, MonoBehaviour owner, Action action) => timers.Add((Time.time + seconds, owner, action));

		internal static void Step(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
				After(routine.Current is WaitForSeconds wait ? wait.seconds : 0, owner, () => Step(owner, routine));
		}

		// Message methods are found by name, as Unity does.
		internal static void Call(MonoBehaviour behaviour, string method, object value)
		{
			MethodInfo m = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
		}
	}
}
