/*
 * Static pass-throughs that fetch sticker sets and single stickers from the shared client's
 * sticker service, each answering through a callback with the result or an error.
 */
using System;
using System.Collections.Generic;
using Cyvanix.AppSteroid.Models;

namespace Cyvanix.AppSteroid
{
	public class FASSticker
	{
		/// <summary>
		/// Fetches one page of sticker sets along with list metadata.
		/// </summary>
		public static void GetStickerSetList(uint page, Action<IList<StickerSet>, ListMeta, Error> callback)
		{
			FAS.Instance.Client.StickerService.GetStickerSetList(page, callback);
		}
		
		public static void GetStickerSet(string id, Action<StickerSet, Error> callback)
		{
			FAS.Instance.Client.StickerService.GetStickerSet(id, callback);
		}
		
		public static void GetSticker(string id, Action<Sticker, Error> callback)
		{
			FAS.Instance.Client.StickerService.GetSticker(id, callback);
		}

	}
}
