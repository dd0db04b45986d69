// Stand-in for the Unity 4 engine, written for running the plug-in outside Unity.
// What a coroutine can wait on, and the coroutine itself.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal volatile bool done;

		internal AsyncOperation(bool done)
		{
			this.done = done;
		}

		public bool isDone
		{
			get { return done; }
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		object waitingOn;
		float resumeTime;
		internal bool finished;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		// Whether what the routine last yielded is over; anything else waits one frame.
		internal bool Ready
		{
			get
			{
				if (waitingOn is WaitForSeconds)
				{
					return Time.time >= resumeTime;
				}
				WWW www = waitingOn as WWW;
				if (www != null)
				{
					return www.isDone;
				}
				AsyncOperation operation = waitingOn as AsyncOperation;
				if (operation != null)
				{
					return operation.isDone;
				}
				Coroutine other = waitingOn as Coroutine;
				if (other != null)
				{
					return other.finished;
				}
				return true;
			}
		}

		internal void Step()
		{
			try
			{
				if (!routine.MoveNext())
				{
					finished = true;
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				finished = true;
				return;
			}
			waitingOn = routine.Current;
			WaitForSeconds wait = waitingOn as WaitForSeconds;
			if (wait != null)
			{
				resumeTime = Time.time + wait.seconds;
			}
		}
	}
}
