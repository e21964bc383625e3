// Stand-in for the game engine's services (UnityEngine): settings, levels, screen, log, web requests,
// textures and the device's Java classes, only the members that the scripts in src/ call. It is not the engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	/// <summary>
	/// Imitates the engine's services. PlayerPrefs are held in memory and written only by Save, as
	/// tab-separated kind, key and value lines in a file under persistentDataPath. The file is read
	/// back on first use. Level loads only record a name. WWW fetches on a background task with
	/// HttpClient and turns a failure into a short error string.
	/// </summary>
	public enum ScaleMode { StretchToFill, ScaleToFit }
	public enum ScreenOrientation { Portrait }
	public enum RuntimePlatform { Android }
	public enum ThreadPriority { High }

	public static class PlayerPrefs {
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, object>();
					string file = FilePath();
					if (File.Exists(file)) {
						foreach (string line in File.ReadAllLines(file)) {
							string[] parts = line.Split('\t', 3);
							values[parts[1]] = parts[0] == "s" ? parts[2] : parts[0] == "i" ? (object)int.Parse(parts[2]) : float.Parse(parts[2], CultureInfo.InvariantCulture);
						}
					}
				}
				return values;
			}
		}

		static string FilePath() {
			return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
		}

		static T Get<T>(string key, T defaultValue) {
			return Values.TryGetValue(key, out object value) && value is T found ? found : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save() {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in Values) {
				string kind = pair.Value is string ? "s" : pair.Value is int ? "i" : "f";
				lines.Add(kind + "\t" + pair.Key + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath(), lines);
		}
	}

	public class AsyncOperation {
		public bool isDone = true;
		public float progress = 1f;
		public bool allowSceneActivation = true;
	}

	public static class Application {
		public static string loadedLevelName = string.Empty;
		/// <summary>
		/// Always false here, whereas Unity gives true when running inside the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static ThreadPriority backgroundLoadingPriority;
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "menus-player");

		public static void LoadLevel(string name) {
			Debug.Log("LoadLevel: " + name);
			// Nothing is loaded here; the name is only handed to EngineHost.pendingLevel.
			EngineHost.pendingLevel = name;
		}

		public static void LoadLevel(int index) {
			LoadLevel(index.ToString());
		}

		public static AsyncOperation LoadLevelAsync(string name) {
			LoadLevel(name);
			// The operation comes back already done with progress 1, whereas Unity's finishes over
			// later frames.
			return new AsyncOperation();
		}

		public static void OpenURL(string url) {
			Console.WriteLine("OpenURL: " + url);
		}
	}

	public static class Screen {
		public static int width = 1024;
		public static int height = 768;
		public static ScreenOrientation orientation;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
	}

	public static class Mathf {
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
	}

	public class WWW {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task request;
		public string text = string.Empty;
		public string error;

		public WWW(string url) {
			request = Task.Run(() => Get(url.Contains("://") ? url : "http://" + url));
		}

		public bool isDone {
			get { return request.IsCompleted; }
		}

		async Task Get(string url) {
			try {
				HttpResponseMessage response = await client.GetAsync(url);
				text = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode) {
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (HttpRequestException e) {
				error = e.HttpRequestError == HttpRequestError.NameResolutionError ? "Error resolving host" : "Could not connect to host";
			} catch (TaskCanceledException) {
				error = "Request timeout";
			}
		}

		public static string EscapeURL(string s) {
			return Uri.EscapeDataString(s);
		}
	}

	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}

		// Takes the size from a PNG's header (the stand-in keeps no pixels).
		public bool LoadImage(byte[] data) {
			if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') {
				return false;
			}
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
	}

	public static class Resources {
		// The game's art is not in the project: a blank texture named after the path.
		public static Object Load(string path) {
			// Any path gives a new texture, unlike Unity, which gives null for a path it can't
			// find.
			return new Texture2D(64, 64) { name = path };
		}
	}

	// The device's Java classes (ad trackers) can't be had: each call is logged and hands back an object named after it.
	public class AndroidJavaObject {
		readonly string className;

		public AndroidJavaObject(string className) {
			this.className = className;
		}

		T Answer<T>(string member, object[] args) {
			Debug.Log("Java " + className + "." + member + "(" + string.Join(", ", args) + ")");
			return (T)(object)new AndroidJavaObject(className + "." + member);
		}

		public T GetStatic<T>(string field) { return Answer<T>(field, new object[0]); }
		public T CallStatic<T>(string method, params object[] args) { return Answer<T>(method, args); }
		public void Call(string method, params object[] args) { Answer<AndroidJavaObject>(method, args); }

		public override string ToString() {
			return className;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {
		}
	}
}
