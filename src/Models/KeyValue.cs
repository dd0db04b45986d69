/*
 * One key and its value, as kept in the local store and on the server.
 */
namespace Cyvanix.AppSteroid.Models
{
	public class KeyValue
	{
		public string Key { get; set; }
		public object Value { get; set; }
	}
}
