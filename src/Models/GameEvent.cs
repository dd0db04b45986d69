/*
 * An event entry, as listed under events and apps/{id}/events.
 */
namespace Cyvanix.AppSteroid.Models
{
	public class GameEvent
	{
		public string Id { get; set; }
		public string Title { get; set; }
	}
}
