/*
 * Game state held as JSON text, with the next player and an update count.
 */
namespace Cyvanix.AppSteroid.Models
{
	public class GameContext
	{
		public string Json { get; set; }
		public string NextPlayerId { get; set; }
		public uint? UpdatedCount { get; set; }
	}
}
