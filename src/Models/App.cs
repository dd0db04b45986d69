/*
 * An app's id and name as read from snake_case JSON.
 */
namespace Cyvanix.AppSteroid.Models
{
	public class App
	{
		public string Id { get; set; }
		public string Name { get; set; }
	}
}
