/*
 * Reads sticker sets page by page, and single sticker sets or stickers by id, through FASClient;
 * results and errors go straight to the callback.
 */
using System;
using System.Collections.Generic;
using Cyvanix.AppSteroid.Models;

namespace Cyvanix.AppSteroid.Services
{
	public class StickerService
	{
		private FASClient client;

		public StickerService(FASClient client)
		{
			this.client = client;
		}

		public void GetStickerSetList(uint page, Action<IList<StickerSet>, ListMeta, Error> callback)
		{
			// Unlike MatchMakingService.GetMatchList, this passes the list meta on to the
			// callback.
			client.List("sticker_sets", page, null, null, callback);
		}

		public void GetStickerSet(string id, Action<StickerSet, Error> callback)
		{
			client.Item("GET", "sticker_sets/" + id, null, callback);
		}

		public void GetSticker(string id, Action<Sticker, Error> callback)
		{
			client.Item("GET", "stickers/" + id, null, callback);
		}
	}
}
