using System;
using UnityEngine;

namespace Cyvanix.AppSteroid.Util
{
	// Native dialogs. This build has no native dialog plug-in, so a dialog is written to the log
	// and answered as submitted.
	public class DialogManager
	{
		public enum DialogTheme
		{
			// Android's AlertDialog.THEME_HOLO_LIGHT
			HOLO_LIGHT = 3
		}

		private static DialogManager instance;

		public static DialogManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new DialogManager();
				}
				return instance;
			}
		}

		private string[] labels = { "OK", "Cancel", "Close" };

		public void SetLabel(string decide, string cancel, string close)
		{
			labels = new[] { decide, cancel, close };
		}

		public void ShowSubmitDialog(string title, string message, Action<bool> callback)
		{
			Debug.Log("Dialog: " + title + " | " + message + " [" + string.Join(", ", labels) + "]");
			callback(true);
		}

		public static void ShowProgressSpinnerDialog(string title, string message, bool cancelable)
		{
			Debug.Log("Progress spinner: " + title + " | " + message);
		}
	}
}
