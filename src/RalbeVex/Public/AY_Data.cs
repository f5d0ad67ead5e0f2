using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace RalbeVex.Public {
	/// <summary>
	/// Values kept per named file: the shipped defaults in Resources/&lt;file&gt;, under what was
	/// saved to &lt;persistentDataPath&gt;/&lt;file&gt;.txt.
	/// </summary>
	public static class AY_Data {
		private static Dictionary<string, Dictionary<string, string>> s_Files = new Dictionary<string, Dictionary<string, string>>();

		public static int GetInt(string file, string key, int def) {
			int value;
			return int.TryParse(GetString(file, key, null), out value) ? value : def;
		}

		public static string GetString(string file, string key, string def) {
			string value;
			return Values(file).TryGetValue(key, out value) ? value : def;
		}

		/// <summary>
		/// With save, the file is written so the value lasts across runs.
		/// </summary>
		public static void SetInt(string file, string key, int value, bool save) {
			var values = Values(file);
			values[key] = value.ToString();
			if (save) {
				Directory.CreateDirectory(Application.persistentDataPath);
				var lines = new List<string>();
				foreach (var pair in values) {
					lines.Add(pair.Key + "=" + pair.Value);
				}
				File.WriteAllLines(SavePath(file), lines);
			}
		}

		/// <summary>
		/// key=value lines to a table.
		/// </summary>
		internal static Dictionary<string, string> Parse(string text) {
			var values = new Dictionary<string, string>();
			foreach (var line in text.Split('\n')) {
				int at = line.IndexOf('=');
				if (at > 0) {
					values[line.Substring(0, at).Trim()] = line.Substring(at + 1).Trim();
				}
			}
			return values;
		}

		private static string SavePath(string file) {
			return Path.Combine(Application.persistentDataPath, file + ".txt");
		}

		/// <summary>
		/// Read once per file and data folder.
		/// </summary>
		private static Dictionary<string, string> Values(string file) {
			var path = SavePath(file);
			Dictionary<string, string> values;
			if (!s_Files.TryGetValue(path, out values)) {
				var shipped = Resources.Load<TextAsset>(file);
				values = Parse(shipped != null ? shipped.text : string.Empty);
				if (File.Exists(path)) {
					foreach (var pair in Parse(File.ReadAllText(path))) {
						values[pair.Key] = pair.Value;
					}
				}
				s_Files[path] = values;
			}
			return values;
		}
	}
}
