// Stand-in for the game's server (not the real one): answers the scripts' /lorlelix.php?o=METHOD calls on
// http://localhost:8888/ in plain text, from users and matches held in memory, loaded at start from data.txt.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer {
	public class User {
		public string id, username, password, email, telephone, icon, facebookId, twitterId, nome, cognome, udid, device;
		public int points;
	}

	public class Match {
		public string session, user1, user2, random, time, points, winner;
		public string[] times1, times2, tracks, verses, skies;
	}

	public class Server {
		public readonly List<User> users = new List<User>();
		public readonly List<Match> matches = new List<Match>();
		readonly Random random = new Random();
		HttpListener listener;

		public Server(string dataFile) {
			foreach (string line in File.ReadAllLines(dataFile)) {
				string[] f = line.Split(';');
				if (f[0] == "user") {
					users.Add(new User { id = f[1], username = f[2], password = f[3], email = f[4], telephone = f[5], points = int.Parse(f[6]), icon = f[7], facebookId = f[8], twitterId = f[9] });
				} else if (f[0] == "match") {
					matches.Add(new Match { session = f[1], user1 = f[2], user2 = f[3], times1 = f[4..7], times2 = f[7..10], tracks = f[10..13], verses = f[13..16], skies = f[16..19], random = f[19], time = f[20], points = f[21], winner = f[22] });
				}
			}
		}

		public static void Main(string[] args) {
			new Server(Path.Combine(AppContext.BaseDirectory, "data.txt")).Start();
			Console.WriteLine("Game server stand-in on http://localhost:8888/ (Ctrl+C stops it)");
			Thread.Sleep(Timeout.Infinite);
		}

		public void Start() {
			listener = new HttpListener();
			listener.Prefixes.Add("http://localhost:8888/");
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		void Serve() {
			while (true) {
				HttpListenerContext context = listener.GetContext();
				string answer = null;
				if (context.Request.Url.AbsolutePath == "/lorlelix.php") {
					lock (this) {
						answer = Answer(context.Request.QueryString);
					}
				} else {
					context.Response.StatusCode = 404;
				}
				byte[] body = Encoding.UTF8.GetBytes(answer ?? "Not Found");
				context.Response.ContentType = "text/plain; charset=utf-8";
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}

		public string Answer(NameValueCollection query) {
			string method = query["o"], username = query["u"] ?? string.Empty, password = query["p"] ?? string.Empty;
			if (method == "register") {
				return Register(username, password, query["nome"] ?? string.Empty, query["cognome"] ?? string.Empty, query["email"] ?? string.Empty);
			}
			if (method == "login" && (username.Length == 0 || password.Length == 0)) {
				return "-1";
			}
			User user = users.Find(u => u.username == username && u.password == password);
			if (user == null) {
				return "-2";
			}
			Match match = matches.Find(m => m.session == query["mid"] && (m.user1 == user.id || m.user2 == user.id));
			switch (method) {
				case "login":
					return user.id + ";" + user.email + ";" + user.telephone;
				case "userInfoSave":
					user.udid = query["udid"];
					user.device = query["dev"];
					return "1";
				case "challengelist":
					List<string> list = new List<string>();
					foreach (Match m in matches) {
						if ((m.user1 == user.id || m.user2 == user.id) && (query["s"] == null || query["s"] == m.session)) {
							list.Add(Describe(m, user));
						}
					}
					return string.Join("#", list);
				case "challengeTrack":
					string[] own = match == null ? new string[0] : match.user1 == user.id ? match.times1 : match.times2;
					int round = Array.FindIndex(own, t => double.Parse(t, CultureInfo.InvariantCulture) == 0);
					return round < 0 ? "-1" : match.tracks[round] + ";" + match.verses[round] + ";" + match.skies[round];
				case "challengeAbandon":
					return matches.Remove(match) ? "1" : "-1";
				case "randomUser":
					List<User> others = users.FindAll(u => u != user);
					return others.Count == 0 ? "-1" : others[random.Next(others.Count)].username;
				case "friendsChart":
					List<User> chart = new List<User>(users);
					chart.Sort((a, b) => b.points.CompareTo(a.points));
					return string.Join("#", chart.ConvertAll(u => u.username + ";" + u.points));
			}
			return "-1";
		}

		string Register(string username, string password, string nome, string cognome, string email) {
			string error = !email.Contains("@") ? "-1" : nome.Length == 0 ? "-2" : username.Length == 0 ? "-3" : cognome.Length == 0 ? "-4" : password.Length < 8 ? "-5"
				: users.Exists(u => u.username == username) ? "-6" : users.Exists(u => u.email == email) ? "-7" : null;
			if (error != null) {
				return error;
			}
			string id = (users.Max(u => int.Parse(u.id)) + 1).ToString();
			users.Add(new User { id = id, username = username, password = password, email = email, telephone = string.Empty, icon = "0", facebookId = string.Empty, twitterId = string.Empty, nome = nome, cognome = cognome });
			return id;
		}

		// The 26 fields of a match as FinePartita reads them, from the asking user's side.
		string Describe(Match match, User asking) {
			bool friendIsUser1 = match.user2 == asking.id;
			User friend = users.Find(u => u.id == (friendIsUser1 ? match.user1 : match.user2));
			List<string> fields = new List<string> { friendIsUser1 ? "1" : "0", friend.username, friend.id, friend.facebookId, friend.twitterId, friend.icon };
			fields.AddRange(match.times1);
			fields.AddRange(match.times2);
			fields.AddRange(match.tracks);
			fields.AddRange(match.verses);
			fields.AddRange(match.skies);
			fields.AddRange(new[] { match.random, match.session, match.time, match.points, match.winner });
			return string.Join(";", fields);
		}
	}
}
