using UnityEngine;

namespace Cyvanix.AppSteroid.Util
{
	// The object the device tells of a memory warning.
	public class MemoryWarningReciever : MonoBehaviour
	{
		public void ReceivedMemoryWarning(string message)
		{
			Resources.UnloadUnusedAssets();
			TextCache.Clear();
		}
	}
}
