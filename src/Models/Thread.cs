/*
 * A thread entry with an id and title, as the app lists return it.
 */
namespace Cyvanix.AppSteroid.Models
{
	public class Thread
	{
		public string Id { get; set; }
		public string Title { get; set; }
	}
}
