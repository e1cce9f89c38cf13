// Stand-in for the Unity engine's API, written for this project: preferences kept in memory for the process.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine {
	public static class PlayerPrefs {
		static SortedDictionary<string, object> prefs = new SortedDictionary<string, object>();

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteAll() { prefs.Clear(); }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value ?? ""; }
		public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

		// Stand-in only: every key as a line "key<TAB>int|float|string<TAB>value" (tabs and newlines in strings escaped).
		public static string Export() {
			StringBuilder sb = new StringBuilder();
			foreach (var p in prefs) {
				string type = p.Value is int ? "int" : p.Value is float ? "float" : "string";
				string value = p.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : p.Value.ToString();
				sb.Append(Escape(p.Key)).Append('\t').Append(type).Append('\t').Append(Escape(value)).Append('\n');
			}
			return sb.ToString();
		}

		// Stand-in only: adds the keys of an Export() text, replacing those present.
		public static void Import(string text) {
			foreach (string line in text.Split('\n')) {
				string[] f = line.TrimEnd('\r').Split('\t');
				if (f.Length < 3) continue;
				string key = Unescape(f[0]), value = Unescape(f[2]);
				if (f[1] == "int") prefs[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else if (f[1] == "float") prefs[key] = float.Parse(value, CultureInfo.InvariantCulture);
				else prefs[key] = value;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s) {
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) {
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
