// Stand-in for the Unity engine's services: time, log, platform facts, saved prefs, the Resources
// folder and scene loading. Art (sounds, materials, sprites, textures) loads as blank placeholders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class Time {
		public static float time;
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime = 0.02f;
		public static float timeScale = 1f;
		public static int frameCount;
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public enum SystemLanguage { English, Russian, Belarusian, Ukrainian }

	public static class Application {
		public static SystemLanguage systemLanguage {
			get {
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName) {
					case "ru": return SystemLanguage.Russian;
					case "be": return SystemLanguage.Belarusian;
					case "uk": return SystemLanguage.Ukrainian;
					default: return SystemLanguage.English;
				}
			}
		}
	}

	public static class SystemInfo {
		/// <summary>A stable id of this machine: its machine id where the system has one, else its name.</summary>
		private static string id;

		public static string deviceUniqueIdentifier {
			get {
				if (id == null) {
					id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : string.Empty;
					if (id.Length == 0) id = Environment.MachineName;
				}
				return id;
			}
		}
	}

	/// <summary>Ints and strings kept in PlayerPrefs.json beside the program: Save writes them, the next start reads them.</summary>
	public static class PlayerPrefs {
		private static Dictionary<string, string> values;
		private static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");

		internal static void load() {
			values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
		}

		private static Dictionary<string, string> prefs {
			get {
				if (values == null) load();
				return values;
			}
		}

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void SetInt(string key, int value) { prefs[key] = value.ToString(); }

		public static string GetString(string key, string defaultValue = "") {
			string v;
			return prefs.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0) {
			int v;
			return int.TryParse(GetString(key), out v) ? v : defaultValue;
		}

		public static void DeleteAll() {
			prefs.Clear();
			Save();
		}

		public static void Save() {
			File.WriteAllText(file, JsonSerializer.Serialize(prefs));
		}
	}

	public class TextAsset : Object {
		public string text;

		public override string ToString() {
			return text;
		}
	}

	public class AudioClip : Object {
	}

	public class Texture : Object {
	}

	public class Sprite : Object {
	}

	public class Material : Object {
		public Color color = Color.white;
		public Texture mainTexture;

		public Material() {
		}

		public Material(Material source) {
			color = source.color;
			mainTexture = source.mainTexture;
		}

		public void SetFloat(string property, float value) {
		}

		public void SetTextureOffset(string property, Vector2 offset) {
		}
	}

	/// <summary>
	/// Text files come from the Resources folder beside the program, game objects from the prefabs
	/// the host registered (null where none is, as for a missing asset), art as blank placeholders.
	/// </summary>
	public static class Resources {
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object {
			Object asset;
			string key = typeof(T).Name + ":" + path;
			if (!cache.TryGetValue(key, out asset)) {
				if (typeof(T) == typeof(GameObject)) {
					GameObject prefab;
					Engine.prefabs.TryGetValue(path, out prefab);
					asset = prefab;
				} else if (typeof(T) == typeof(TextAsset)) {
					string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
					string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
					if (files.Length > 0) asset = new TextAsset { text = File.ReadAllText(files[0]) };
				} else {
					asset = (Object)Activator.CreateInstance(typeof(T));
				}
				if (asset != null) asset.name = Path.GetFileName(path);
				cache[key] = asset;
			}
			return (T)asset;
		}
	}

	public static class QualitySettings {
		public static float shadowDistance = 40f;
		private static int level = 2;

		public static void SetQualityLevel(int index) {
			level = index;
		}

		public static int GetQualityLevel() {
			return level;
		}
	}

	public static class RenderSettings {
		public static Material skybox = new Material();
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public int buildIndex;
	}

	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager {
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		internal static void clear() {
			sceneLoaded = null;
		}

		/// <summary>Drops the objects not kept by DontDestroyOnLoad, builds the registered scene and tells the listeners.</summary>
		public static void LoadScene(int buildIndex) {
			foreach (GameObject go in Engine.objects.ToArray()) {
				if (go.transform.parent == null && !go.keep && !go.destroyed) Engine.destroyTree(go);
			}
			Engine.scenes[buildIndex]();
			if (sceneLoaded != null) sceneLoaded(new Scene { buildIndex = buildIndex }, LoadSceneMode.Single);
		}
	}
}
