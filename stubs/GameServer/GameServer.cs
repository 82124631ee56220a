// Stand-in for the game's server (the backend that ServerCommunication calls): an HTTP server on 127.0.0.1
// that keeps users and save games in memory, and in a file when it is given one, and answers the routes the
// game uses. The player on this machine is the user last registered or last saving.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;

namespace GameServer {
	public class Server : IDisposable {
		class User { public int id; public string shortCode, longCode; public Dictionary<int, string> saves = new Dictionary<int, string>(); }

		readonly HttpListener listener = new HttpListener();
		readonly List<User> users = new List<User>();
		readonly Random random;
		readonly string path;
		User current;

		// the address the game's ServerCommunication.serverAddress is pointed at
		public string address { get; private set; }

		public Server(string path = null) {
			this.path = path;
			if (path != null && File.Exists(path)) users = JsonConvert.DeserializeObject<List<User>>(File.ReadAllText(path));
			random = new Random(users.Count);
			var socket = new TcpListener(IPAddress.Loopback, 0);
			socket.Start();
			int port = ((IPEndPoint)socket.LocalEndpoint).Port;
			socket.Stop();
			address = "http://127.0.0.1:" + port + "/api/v1/";
			listener.Prefixes.Add(address);
			listener.Start();
			listener.BeginGetContext(Answer, null);
		}

		void Answer(IAsyncResult result) {
			HttpListenerContext context;
			try { context = listener.EndGetContext(result); listener.BeginGetContext(Answer, null); }
			catch (Exception) { return; }
			int status = 200;
			object body;
			lock (users) body = Route(context.Request, ref status);
			var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		object Route(HttpListenerRequest request, ref int status) {
			var path = request.Url.AbsolutePath.Substring("/api/v1/".Length).Trim('/').Split('/');
			bool write = request.HttpMethod == "POST" || request.HttpMethod == "PUT";
			if (path[0] == "users" && path.Length == 1 && write) {
				var user = new User { id = users.Count + 1, shortCode = Code(6), longCode = Code(24) };
				users.Add(user);
				current = user;
				Keep();
				return new { user.id, user.shortCode, user.longCode };
			}
			// a random other user who has a town to visit
			var visitable = users.Where(u => u.saves.Count > 0 && u != current).ToList();
			if (path[0] == "users" && path.Length == 2 && path[1] == "random" && visitable.Count > 0) {
				var user = visitable[random.Next(visitable.Count)];
				return new { user.id, user.shortCode };
			}
			if (path[0] == "save-games") {
				var user = write ? users.FirstOrDefault(u => u.longCode == request.Headers["X-Long-Code"])
					: users.FirstOrDefault(u => u.shortCode == request.Headers["X-Short-Code"]);
				int id;
				if (user != null && path.Length == 1 && !write) return user.saves.Select(s => new { id = s.Key }).ToArray();
				if (user != null && path.Length == 2 && int.TryParse(path[1], out id)) {
					if (write) {
						using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) user.saves[id] = reader.ReadToEnd();
						current = user;
						Keep();
						return new { id, saved = true };
					}
					string data;
					if (user.saves.TryGetValue(id, out data)) return new { id, saveData = data };
				}
			}
			status = 404;
			return new { error = "Not found" };
		}

		void Keep() {
			if (path != null) File.WriteAllText(path, JsonConvert.SerializeObject(users));
		}

		string Code(int length) {
			const string letters = "abcdefghijklmnopqrstuvwxyz0123456789";
			return new string(Enumerable.Range(0, length).Select(i => letters[random.Next(letters.Length)]).ToArray());
		}

		public void Dispose() { listener.Close(); }
	}
}
