/*
 * One sticker image and the id of the sticker set it belongs to.
 */
namespace Cyvanix.AppSteroid.Models
{
	public class Sticker
	{
		public string Id { get; set; }
		public string StickerSetId { get; set; }
		public string ImageUrl { get; set; }
	}
}
