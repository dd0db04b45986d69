// The stand-in's data and rules: collections (arrays) and singletons (objects) addressed by path.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Server
{
	internal sealed class Store
	{
		private sealed class Session
		{
			public string UserId;
			public DateTime ExpiresAt;
		}

		// Answers keep quotes and non-ASCII text as they are rather than \u escapes.
		private static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		private readonly object gate = new object();
		private readonly Dictionary<string, JsonNode> data = new Dictionary<string, JsonNode>();
		private readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
		private readonly Dictionary<string, StoredFile> files = new Dictionary<string, StoredFile>();

		public Store(JsonObject seed)
		{
			foreach (KeyValuePair<string, JsonNode> pair in seed)
			{
				data[pair.Key] = pair.Value.DeepClone();
			}
		}

		public static string NewId(int bytes = 6)
		{
			return Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();
		}

		public Reply Answer(Call call)
		{
			lock (gate)
			{
				return AnswerLocked(call);
			}
		}

		private Reply AnswerLocked(Call call)
		{
			if (call.Verb == "GET" && call.Path == "provisioning")
			{
				return Ok(new JsonObject { ["api_host"] = call.Host, ["sip_host"] = call.Host, ["video_upload_host"] = call.Host });
			}
			JsonObject app = Find(List("apps"), call.AppId);
			if (app == null || app["secret_key"] == null)
			{
				return Error(401, "Unknown application");
			}
			string secret = Text(app["secret_key"]);
			string expected = Convert.ToBase64String(HMACSHA256.HashData(Encoding.UTF8.GetBytes(secret), call.Signed));
			if (call.Signature != expected)
			{
				return Error(401, "Bad signature");
			}
			if (call.Body == null)
			{
				return Error(400, "Unparsable body");
			}
			JsonObject body = call.Body;
			if (call.Verb == "POST" && call.Path == "users")
			{
				return SignUp(body);
			}
			if (call.Verb == "POST" && call.Path == "sessions")
			{
				return LogIn(body);
			}
			Session session;
			if (string.IsNullOrEmpty(call.Token) || !sessions.TryGetValue(call.Token, out session) || session.ExpiresAt < DateTime.UtcNow)
			{
				return Error(401, "Invalid or expired session token");
			}
			string caller = session.UserId;
			foreach (StoredFile file in call.Files)
			{
				files[file.Id] = file;
			}

			string path = call.Path == "account" ? "users/" + caller : call.Path;
			string[] segments = path.Split('/');
			string verb = call.Verb;
			bool merge = verb == "PUT" || verb == "PATCH";
			if (verb == "GET" && segments.Length == 2 && segments[0] == "files")
			{
				StoredFile file;
				if (!files.TryGetValue(segments[1], out file))
				{
					return Error(404, "Not found");
				}
				return new Reply { Status = 200, ContentType = file.ContentType, Content = file.Bytes };
			}
			if (path.Length == 0)
			{
				return Error(404, "Not found");
			}

			JsonNode held;
			data.TryGetValue(path, out held);
			if (held is JsonObject single)
			{
				if (verb == "GET")
				{
					return Ok(single);
				}
				if (merge)
				{
					return Ok(Merge(single, body));
				}
				if (verb == "DELETE")
				{
					data.Remove(path);
					return Ok(new JsonObject());
				}
				return Error(405, "Method not allowed");
			}

			if (segments.Length % 2 == 1)
			{
				if (merge && !(held is JsonArray))
				{
					JsonObject made = (JsonObject)body.DeepClone();
					data[path] = made;
					return Ok(made);
				}
				if (verb == "GET")
				{
					return ListForm(held as JsonArray, call.Query);
				}
				if (verb == "POST")
				{
					return Ok(Add(path, segments, body, caller));
				}
				if (verb == "DELETE")
				{
					data[path] = new JsonArray();
					return Ok(new JsonObject());
				}
				return Error(405, "Method not allowed");
			}

			// An item: the last segment is the id in the collection before it.
			string listPath = string.Join("/", segments, 0, segments.Length - 1);
			string id = segments[segments.Length - 1];
			JsonArray list = List(listPath);
			JsonObject record = Find(list, id);
			if (merge)
			{
				if (record == null)
				{
					record = new JsonObject { ["user_id"] = caller, ["created_at"] = Now() };
					Merge(record, body);
					record["id"] = id;
					MakeList(listPath).Add(record);
					return Ok(record);
				}
				return Ok(Merge(record, body));
			}
			if (verb != "GET" && verb != "DELETE")
			{
				return Error(405, "Method not allowed");
			}
			if (record == null)
			{
				return Error(404, "Not found");
			}
			if (verb == "DELETE")
			{
				list.Remove(record);
				return Ok(new JsonObject());
			}
			return Ok(record);
		}

		private Reply SignUp(JsonObject body)
		{
			JsonObject user = Merge(new JsonObject(), body);
			user["id"] = NewId();
			user["password"] = NewId(8);
			user["launch_count"] = 0;
			user["launch_time"] = 0;
			user["created_at"] = Now();
			MakeList("users").Add(user);
			// The only answer that keeps the password.
			return new Reply { Status = 200, ContentType = "application/json", Content = Encoding.UTF8.GetBytes(user.ToJsonString(Plain)) };
		}

		private Reply LogIn(JsonObject body)
		{
			JsonObject user = Find(List("users"), Text(body["user_id"]));
			if (user == null || user["password"] == null || Text(user["password"]) != Text(body["password"]))
			{
				return Error(401, "Wrong user id or password");
			}
			string token = NewId(16);
			DateTime expiresAt = DateTime.UtcNow.AddDays(30);
			sessions[token] = new Session { UserId = Text(user["id"]), ExpiresAt = expiresAt };
			return Ok(new JsonObject { ["access_token"] = token, ["expires_at"] = Iso(expiresAt), ["user"] = user.DeepClone() });
		}

		private JsonObject Add(string path, string[] segments, JsonObject body, string caller)
		{
			JsonObject record = new JsonObject { ["user_id"] = caller };
			Merge(record, body);
			if (segments.Length >= 3)
			{
				string parentField = Singular(segments[segments.Length - 3]) + "_id";
				if (!body.ContainsKey(parentField))
				{
					record[parentField] = segments[segments.Length - 2];
				}
			}
			bool isMembers = segments.Length == 3 && segments[0] == "groups" && segments[2] == "members";
			string id = isMembers && body["user_id"] != null ? Text(body["user_id"]) : NewId();
			record["id"] = id;
			record["created_at"] = Now();
			JsonArray list = MakeList(path);
			JsonObject old = Find(list, id);
			if (old != null)
			{
				list[list.IndexOf(old)] = record;
			}
			else
			{
				list.Add(record);
			}

			if (path == "groups" && body["user_ids"] is JsonArray userIds)
			{
				JsonArray members = MakeList("groups/" + id + "/members");
				List<string> memberIds = userIds.Select(Text).ToList();
				memberIds.Add(caller);
				foreach (string memberId in memberIds.Distinct())
				{
					if (Find(members, memberId) == null)
					{
						members.Add(new JsonObject { ["id"] = memberId, ["user_id"] = memberId, ["group_id"] = id, ["created_at"] = Now() });
					}
				}
			}
			if (segments.Length == 3 && segments[0] == "groups" && segments[2] == "messages")
			{
				JsonObject group = Find(List("groups"), segments[1]);
				if (group != null)
				{
					group["latest_message"] = record.DeepClone();
				}
			}
			return record;
		}

		private static Reply ListForm(JsonArray list, Dictionary<string, string> query)
		{
			List<JsonObject> all = list == null ? new List<JsonObject>() : list.OfType<JsonObject>().ToList();
			List<JsonObject> rows = all;
			int page = 1;
			int perPage = 25;
			foreach (KeyValuePair<string, string> pair in query)
			{
				string key = pair.Key;
				string value = pair.Value;
				if (key == "page")
				{
					int.TryParse(value, out page);
				}
				else if (key == "per_page")
				{
					int.TryParse(value, out perPage);
				}
				else if (key == "query")
				{
					if (value.Length > 0)
					{
						rows = rows.Where(row => row.Any(field => field.Value != null && field.Value.GetValueKind() == JsonValueKind.String
							&& Text(field.Value).Contains(value, StringComparison.OrdinalIgnoreCase))).ToList();
					}
				}
				else if (key == "start_time")
				{
					DateTime start = Date(value);
					rows = rows.Where(row => row["created_at"] != null && Date(Text(row["created_at"])) >= start).ToList();
				}
				else if (key == "has_messages")
				{
					if (value == "true")
					{
						rows = rows.Where(row => row["latest_message"] != null).ToList();
					}
				}
				else if (all.Any(row => row.ContainsKey(key)))
				{
					string[] wanted = value.Split(',');
					rows = rows.Where(row => row.ContainsKey(key) && wanted.Contains(Text(row[key]))).ToList();
				}
			}
			page = Math.Max(page, 1);
			perPage = perPage < 1 ? 25 : perPage;
			JsonArray shown = new JsonArray();
			foreach (JsonObject row in rows.Skip((page - 1) * perPage).Take(perPage))
			{
				shown.Add(row.DeepClone());
			}
			JsonObject meta = new JsonObject
			{
				["current_page"] = page,
				["next_page"] = page * perPage < rows.Count ? page + 1 : null,
				["total_count"] = rows.Count
			};
			return Ok(new JsonObject { ["data"] = shown, ["meta"] = meta });
		}

		private JsonArray List(string path)
		{
			JsonNode node;
			return data.TryGetValue(path, out node) ? node as JsonArray : null;
		}

		private JsonArray MakeList(string path)
		{
			JsonArray list = List(path);
			if (list == null)
			{
				list = new JsonArray();
				data[path] = list;
			}
			return list;
		}

		private static JsonObject Find(JsonArray list, string id)
		{
			if (list == null || id == null)
			{
				return null;
			}
			return list.OfType<JsonObject>().FirstOrDefault(record => Text(record["id"]) == id);
		}

		private static JsonObject Merge(JsonObject record, JsonObject body)
		{
			foreach (KeyValuePair<string, JsonNode> pair in body)
			{
				record[pair.Key] = pair.Value == null ? null : pair.Value.DeepClone();
			}
			return record;
		}

		// "matches" → "match", "groups" → "group".
		private static string Singular(string name)
		{
			if (name.EndsWith("ches") || name.EndsWith("shes") || name.EndsWith("xes") || name.EndsWith("sses"))
			{
				return name.Substring(0, name.Length - 2);
			}
			return name.EndsWith("s") ? name.Substring(0, name.Length - 1) : name;
		}

		// A value as text: strings as they are, anything else as its JSON.
		private static string Text(JsonNode node)
		{
			if (node == null)
			{
				return "null";
			}
			if (node.GetValueKind() == JsonValueKind.String)
			{
				return node.GetValue<string>();
			}
			return node.ToJsonString();
		}

		private static DateTime Date(string text)
		{
			return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
		}

		private static string Now()
		{
			return Iso(DateTime.UtcNow);
		}

		private static string Iso(DateTime time)
		{
			return time.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
		}

		// Every answer but sign-up's goes out as a copy without passwords and secret keys.
		private static Reply Ok(JsonNode answer)
		{
			JsonNode copy = answer.DeepClone();
			Strip(copy);
			return new Reply { Status = 200, ContentType = "application/json", Content = Encoding.UTF8.GetBytes(copy.ToJsonString(Plain)) };
		}

		private static void Strip(JsonNode node)
		{
			if (node is JsonObject record)
			{
				record.Remove("password");
				record.Remove("secret_key");
				foreach (KeyValuePair<string, JsonNode> pair in record)
				{
					Strip(pair.Value);
				}
			}
			else if (node is JsonArray list)
			{
				foreach (JsonNode item in list)
				{
					Strip(item);
				}
			}
		}

		private static Reply Error(int status, string message)
		{
			JsonObject error = new JsonObject { ["error"] = new JsonObject { ["code"] = status, ["message"] = message } };
			return new Reply { Status = status, ContentType = "application/json", Content = Encoding.UTF8.GetBytes(error.ToJsonString(Plain)) };
		}
	}
}
