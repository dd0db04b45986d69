/*
 * A user account with its name, password and launch count and time.
 */
namespace Cyvanix.AppSteroid.Models
{
	public class User
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string Password { get; set; }
		public uint LaunchCount { get; set; }
		public uint LaunchTime { get; set; }
	}
}
