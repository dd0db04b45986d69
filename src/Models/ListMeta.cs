/*
 * Paging data of a list answer. Synchronize stops when NextPage is null.
 */
namespace Cyvanix.AppSteroid.Models
{
	public class ListMeta
	{
		public uint CurrentPage { get; set; }
		public uint? NextPage { get; set; }
		public uint TotalCount { get; set; }
	}
}
