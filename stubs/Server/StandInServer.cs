// A stand-in of the game's API server, for running the plug-in and its tests on this machine.
// It keeps what it is sent in memory and gives it back; Store.cs holds the rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Primitives;

namespace Server
{
	public static class StandInServer
	{
		// Starts a server with its own store seeded from dataFile; answers its base URL.
		public static string Start(string dataFile)
		{
			Store store = new Store(JsonNode.Parse(File.ReadAllText(dataFile)).AsObject());
			X509Certificate2 certificate = MakeCertificate();
			WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
			builder.Logging.ClearProviders();
			// The host program owns Ctrl+C and the process, not this server.
			builder.Services.AddSingleton<IHostLifetime, QuietLifetime>();
			builder.WebHost.ConfigureKestrel(options =>
			{
				options.Limits.MaxRequestBodySize = null;
				options.Listen(IPAddress.Loopback, 0, listen => listen.UseHttps(certificate));
			});
			WebApplication app = builder.Build();
			app.Run(context => Handle(store, context));
			app.StartAsync().GetAwaiter().GetResult();
			int port = 0;
			foreach (string address in app.Urls)
			{
				port = new Uri(address).Port;
			}
			return "https://127.0.0.1:" + port + "/";
		}

		private static X509Certificate2 MakeCertificate()
		{
			using (RSA rsa = RSA.Create(2048))
			{
				CertificateRequest request = new CertificateRequest("CN=127.0.0.1", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
				SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
				names.AddIpAddress(IPAddress.Loopback);
				request.CertificateExtensions.Add(names.Build());
				request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
				using (X509Certificate2 made = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1)))
				{
					// Through PKCS#12 so that Kestrel can use the key on Linux.
					return X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pkcs12), null);
				}
			}
		}

		private static async Task Handle(Store store, HttpContext context)
		{
			HttpRequest request = context.Request;
			Call call = new Call();
			string overrideVerb = request.Headers["X-HTTP-Method-Override"];
			call.Verb = (string.IsNullOrEmpty(overrideVerb) ? request.Method : overrideVerb).ToUpperInvariant();
			call.Path = (request.Path.Value ?? "").Trim('/');
			call.Host = request.Host.Value;
			call.Query = new Dictionary<string, string>();
			foreach (KeyValuePair<string, StringValues> pair in request.Query)
			{
				call.Query[pair.Key] = pair.Value.ToString();
			}
			call.AppId = request.Headers["X-Cyvanix-Application-Id"];
			call.Signature = request.Headers["X-Cyvanix-Signature"];
			call.Token = request.Headers["X-Cyvanix-Session-Token"];

			MemoryStream buffer = new MemoryStream();
			await request.Body.CopyToAsync(buffer);
			byte[] body = buffer.ToArray();
			byte[] target = Encoding.UTF8.GetBytes(context.Features.Get<IHttpRequestFeature>().RawTarget);
			call.Signed = new byte[target.Length + body.Length];
			Buffer.BlockCopy(target, 0, call.Signed, 0, target.Length);
			Buffer.BlockCopy(body, 0, call.Signed, target.Length, body.Length);
			call.Body = await ReadBody(request, body, call);

			Reply reply = store.Answer(call);
			context.Response.StatusCode = reply.Status;
			context.Response.ContentType = reply.ContentType;
			await context.Response.Body.WriteAsync(reply.Content, 0, reply.Content.Length);
		}

		// The body as an object (null when it cannot be read); multipart files go to call.Files.
		private static async Task<JsonObject> ReadBody(HttpRequest request, byte[] body, Call call)
		{
			string contentType = request.ContentType ?? "";
			if (contentType.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase))
			{
				try
				{
					request.Body = new MemoryStream(body);
					IFormCollection form = await request.ReadFormAsync(CancellationToken.None);
					JsonObject fields = new JsonObject();
					foreach (KeyValuePair<string, StringValues> pair in form)
					{
						fields[pair.Key] = pair.Value.ToString();
					}
					foreach (IFormFile file in form.Files)
					{
						MemoryStream bytes = new MemoryStream();
						await file.CopyToAsync(bytes);
						StoredFile stored = new StoredFile();
						stored.Id = Store.NewId();
						stored.Bytes = bytes.ToArray();
						stored.ContentType = string.IsNullOrEmpty(file.ContentType) ? "application/octet-stream" : file.ContentType;
						call.Files.Add(stored);
						fields[file.Name + "_url"] = "https://" + call.Host + "/files/" + stored.Id;
					}
					return fields;
				}
				catch (Exception)
				{
					return null;
				}
			}
			string text = Encoding.UTF8.GetString(body).TrimStart('\uFEFF').Trim();
			if (text.Length == 0 || call.Verb == "GET")
			{
				return new JsonObject();
			}
			try
			{
				return JsonNode.Parse(text) as JsonObject;
			}
			catch (Exception)
			{
				return null;
			}
		}

		private sealed class QuietLifetime : IHostLifetime
		{
			public Task WaitForStartAsync(CancellationToken cancellationToken)
			{
				return Task.CompletedTask;
			}

			public Task StopAsync(CancellationToken cancellationToken)
			{
				return Task.CompletedTask;
			}
		}
	}

	internal sealed class Call
	{
		public string Verb;
		public string Path;
		public string Host;
		public Dictionary<string, string> Query;
		public string AppId;
		public string Signature;
		public string Token;
		public byte[] Signed;
		public JsonObject Body;
		public List<StoredFile> Files = new List<StoredFile>();
	}

	internal sealed class StoredFile
	{
		public string Id;
		public byte[] Bytes;
		public string ContentType;
	}

	internal sealed class Reply
	{
		public int Status;
		public string ContentType;
		public byte[] Content;
	}
}
