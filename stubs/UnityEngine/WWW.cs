// Stand-in for the Unity 4 engine, written for running the plug-in outside Unity.
// WWW runs over one shared HttpClient that accepts any server certificate: that is how it
// trusts the server stand-in's self-signed certificate. Unity 4's WWW sends only GET and POST.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler
		{
			ServerCertificateCustomValidationCallback = HttpClientHandler.DangerousAcceptAnyServerCertificateValidator
		});

		// Written by the request's task; done is set last so the rest is visible once it is true.
		volatile bool done;
		volatile float progress;
		string failure;
		byte[] body;
		Dictionary<string, string> received;

		public WWW(string url) : this(url, null, null)
		{
		}

		// POST when postData is not null, else GET.
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			Dictionary<string, string> copy = headers == null ? null : new Dictionary<string, string>(headers);
			Task.Run(() => Run(url, postData, copy));
		}

		public bool isDone
		{
			get { return done; }
		}

		public string error
		{
			get { return done ? failure : null; }
		}

		public byte[] bytes
		{
			get { return done && body != null ? body : new byte[0]; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		public Dictionary<string, string> responseHeaders
		{
			get { return done && received != null ? received : new Dictionary<string, string>(); }
		}

		public float uploadProgress
		{
			get { return progress; }
		}

		async Task Run(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				using (HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url))
				{
					if (postData != null)
					{
						request.Content = new ProgressContent(this, postData);
					}
					if (headers != null)
					{
						foreach (KeyValuePair<string, string> header in headers)
						{
							if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
							{
								if (request.Content != null)
								{
									request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
								}
							}
							else
							{
								request.Headers.TryAddWithoutValidation(header.Key, header.Value);
							}
						}
					}
					// Unity's default for a POST body with no Content-Type.
					if (request.Content != null && request.Content.Headers.ContentType == null)
					{
						request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
					}
					using (HttpResponseMessage response = await client.SendAsync(request))
					{
						progress = 1f;
						body = await response.Content.ReadAsByteArrayAsync();
						string status = ((int)response.StatusCode + " " + response.ReasonPhrase).Trim();
						Dictionary<string, string> found = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
						foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers)
						{
							found[header.Key] = string.Join(", ", header.Value);
						}
						foreach (KeyValuePair<string, IEnumerable<string>> header in response.Content.Headers)
						{
							found[header.Key] = string.Join(", ", header.Value);
						}
						found["STATUS"] = "HTTP/" + response.Version.ToString(2) + " " + status;
						received = found;
						if (!response.IsSuccessStatusCode)
						{
							failure = status;
						}
					}
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
			done = true;
		}

		// Sends the body in chunks, moving uploadProgress on as it goes.
		sealed class ProgressContent : HttpContent
		{
			const int Chunk = 16 * 1024;
			readonly WWW owner;
			readonly byte[] data;

			public ProgressContent(WWW owner, byte[] data)
			{
				this.owner = owner;
				this.data = data;
			}

			protected override async Task SerializeToStreamAsync(Stream stream, TransportContext context)
			{
				for (int offset = 0; offset < data.Length; offset += Chunk)
				{
					int count = Math.Min(Chunk, data.Length - offset);
					await stream.WriteAsync(data, offset, count);
					owner.progress = (float)(offset + count) / data.Length;
				}
			}

			protected override bool TryComputeLength(out long length)
			{
				length = data.Length;
				return true;
			}
		}
	}

	public sealed class WWWForm
	{
		readonly string boundary = "UnityStandIn" + Guid.NewGuid().ToString("N");
		readonly MemoryStream parts = new MemoryStream();

		public void AddField(string fieldName, string value)
		{
			Write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + Quote(fieldName) + "\"\r\n\r\n");
			Write(value ?? "");
			Write("\r\n");
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
		{
			// Unity names a file part after its field when no file name is given.
			Write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + Quote(fieldName)
				+ "\"; filename=\"" + Quote(fileName ?? fieldName + ".dat") + "\"\r\nContent-Type: "
				+ (mimeType ?? "application/octet-stream") + "\r\n\r\n");
			if (contents != null)
			{
				parts.Write(contents, 0, contents.Length);
			}
			Write("\r\n");
		}

		public byte[] data
		{
			get
			{
				byte[] end = Encoding.UTF8.GetBytes("--" + boundary + "--\r\n");
				byte[] result = new byte[parts.Length + end.Length];
				parts.ToArray().CopyTo(result, 0);
				end.CopyTo(result, parts.Length);
				return result;
			}
		}

		public Dictionary<string, string> headers
		{
			get
			{
				Dictionary<string, string> result = new Dictionary<string, string>();
				// The body is always multipart, even when only AddField was used. Unity's WWWForm
				// sends a text-only form as application/x-www-form-urlencoded and switches to
				// multipart only once binary data is added.
				result["Content-Type"] = "multipart/form-data; boundary=" + boundary;
				return result;
			}
		}

		void Write(string value)
		{
			byte[] encoded = Encoding.UTF8.GetBytes(value);
			parts.Write(encoded, 0, encoded.Length);
		}

		static string Quote(string value)
		{
			return (value ?? "").Replace("\"", "%22");
		}
	}
}
