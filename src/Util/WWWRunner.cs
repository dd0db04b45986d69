using System;
using System.Collections;
using UnityEngine;

namespace Cyvanix.AppSteroid.Util
{
	// Runs each WWW as a coroutine of its owner, so callbacks come on the main thread.
	public class WWWRunner
	{
		private MonoBehaviour owner;

		public WWWRunner(MonoBehaviour owner)
		{
			this.owner = owner;
		}

		public void Run(WWW www, Action<WWW> callback, Action<float> uploadProgress = null)
		{
			owner.StartCoroutine(Wait(www, callback, uploadProgress));
		}

		private IEnumerator Wait(WWW www, Action<WWW> callback, Action<float> uploadProgress)
		{
			while (!www.isDone)
			{
				if (uploadProgress != null)
				{
					uploadProgress(www.uploadProgress);
				}
				yield return null;
			}
			if (uploadProgress != null)
			{
				uploadProgress(www.uploadProgress);
			}
			callback(www);
		}
	}
}
