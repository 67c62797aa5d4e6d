// Stand-in for UnityEngine.PlayerPrefs: kept in a file whose path is the PLAYERPREFS_PATH environment variable
// (default: playerprefs.txt in the user's home folder). One "key<TAB>kind<TAB>value" line each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
	public static class PlayerPrefs {
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string path {
			get {
				string p = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
				return string.IsNullOrEmpty(p) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "playerprefs.txt") : p;
			}
		}
		static Dictionary<string, string> store {
			get {
				if (values == null || loadedFrom != path) {
					values = new Dictionary<string, string>();
					loadedFrom = path;
					if (File.Exists(loadedFrom))
						foreach (string line in File.ReadAllLines(loadedFrom)) {
							string[] parts = line.Split('\t');
							if (parts.Length == 3) values[parts[0]] = parts[1] + "\t" + parts[2];
						}
				}
				return values;
			}
		}
		static string get (string key, string kind) {
			string v;
			if (!store.TryGetValue(key, out v) || !v.StartsWith(kind + "\t")) return null;
			return v.Substring(kind.Length + 1);
		}
		/// <summary>
		/// Every set rewrites the whole file at once, while Unity keeps changes in memory until
		/// Save or quit.
		/// </summary>
		static void set (string key, string kind, string value) { store[key] = kind + "\t" + value; Save(); }

		public static bool HasKey (string key) { return store.ContainsKey(key); }
		public static int GetInt (string key) { string v = get(key, "int"); return v == null ? 0 : int.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString (string key) { string v = get(key, "string"); return v ?? ""; }
		public static void SetInt (string key, int value) { set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
		/// <summary>
		/// Tabs and line feeds become spaces here, while Unity stores the string as given.
		/// </summary>
		public static void SetString (string key, string value) { set(key, "string", (value ?? "").Replace("\t", " ").Replace("\n", " ")); }
		public static void Save () {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in store) lines.Add(kv.Key + "\t" + kv.Value);
			string dir = Path.GetDirectoryName(loadedFrom);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllLines(loadedFrom, lines);
		}
	}
}
