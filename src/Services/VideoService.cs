/*
 * Uploads a video file, with an optional PNG thumbnail and a title, as a multipart form to the
 * separate video upload host rather than an API path. Results and progress come back through
 * client.Fetch.
 */
using System;
using System.IO;
using UnityEngine;
using Cyvanix.AppSteroid.Models;

namespace Cyvanix.AppSteroid.Services
{
	public class VideoService
	{
		private FASClient client;

		public VideoService(FASClient client)
		{
			this.client = client;
		}

		// Uploads to the video upload host; uploadProgress hears the upload's progress.
		public void UploadVideo(string videoFilePath, Texture2D thumbnail, string title, Action<Video, Error> callback, Action<float> uploadProgress)
		{
			if (!File.Exists(videoFilePath))
			{
				callback(null, new Error { Message = "No video file at " + videoFilePath });
				return;
			}
			var form = new WWWForm();
			// The whole file is read into memory, and the type is always sent as video/mp4
			// whatever the file's extension.
			form.AddBinaryData("video", File.ReadAllBytes(videoFilePath), Path.GetFileName(videoFilePath), "video/mp4");
			if (thumbnail != null)
			{
				// Without a thumbnail the field is left out of the form.
				form.AddBinaryData("thumbnail", thumbnail.EncodeToPNG(), "thumbnail.png", "image/png");
			}
			// A null title is sent as an empty field.
			form.AddField("title", title ?? string.Empty);
			client.Fetch("POST", FAS.SchemeHttps + "://" + FAS.VideoUploadHost + "/videos", form, callback, uploadProgress);
		}
	}
}
