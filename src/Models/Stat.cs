/*
 * Launch count and launch time figures stored under one id and name.
 */
namespace Cyvanix.AppSteroid.Models
{
	public class Stat
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public uint LaunchCount { get; set; }
		public uint LaunchTime { get; set; }
	}
}
