using System.Collections.Generic;
using UnityEngine;
using RalbeVex.Public;

namespace AYUI.UIFrame {
	/// <summary>
	/// Texts by key, from the shipped table Resources/Localization.
	/// </summary>
	public static class AY_Localization {
		private static Dictionary<string, string> s_Texts;

		/// <summary>
		/// The text of key; def where the table has none, else the key itself.
		/// </summary>
		public static string GetText(string key, string def = null) {
			if (s_Texts == null) {
				var table = Resources.Load<TextAsset>("Localization");
				s_Texts = AY_Data.Parse(table != null ? table.text : string.Empty);
			}
			string text;
			if (s_Texts.TryGetValue(key, out text)) {
				return text;
			}
			return def ?? key;
		}
	}
}
