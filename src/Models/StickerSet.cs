/*
 * A named sticker set that nests its list of stickers.
 */
using System.Collections.Generic;

namespace Cyvanix.AppSteroid.Models
{
	public class StickerSet
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public IList<Sticker> Stickers { get; set; }
	}
}
