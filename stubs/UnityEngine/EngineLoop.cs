// Stand-in for the Unity 4 engine, written for running the plug-in outside Unity.
// The host side: the program that runs the plug-in drives frames, pause and quit from here.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		public static IList<string> LoadedScenes
		{
			get { return Application.loadedScenes.AsReadOnly(); }
		}

		// Sets the scenes in the build and loads the first.
		public static void SetScenes(params string[] scenes)
		{
			Application.SetScenes(scenes ?? new string[0]);
		}

		// One frame.
		public static void Update()
		{
			Coroutine[] existing = coroutines.ToArray();
			Application.FinishPendingLoads();
			foreach (Component component in AllComponents())
			{
				if (!component.started && !component.destroyed)
				{
					component.started = true;
					component.Send("Start", null);
				}
			}
			foreach (Coroutine coroutine in existing)
			{
				if (coroutine.owner.destroyed)
				{
					coroutine.finished = true;
				}
				else if (!coroutine.finished && coroutine.Ready)
				{
					coroutine.Step();
				}
			}
			coroutines.RemoveAll(c => c.finished);
			global::MovieMaker.Update();
			Time.frames++;
		}

		public static bool RunUntil(Func<bool> done, float seconds)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!done())
			{
				if (watch.Elapsed.TotalSeconds >= seconds)
				{
					return false;
				}
				Update();
				Thread.Sleep(5);
			}
			return true;
		}

		public static void Pause(bool paused)
		{
			foreach (Component component in AllComponents())
			{
				component.Send("OnApplicationPause", paused);
			}
		}

		// The process is ending: every component hears OnDestroy, the objects stay.
		public static void Quit()
		{
			foreach (Component component in AllComponents())
			{
				component.Send("OnDestroy", null);
			}
		}

		static List<Component> AllComponents()
		{
			List<Component> all = new List<Component>();
			foreach (GameObject gameObject in GameObject.live.ToArray())
			{
				all.AddRange(gameObject.components);
			}
			return all;
		}
	}
}
