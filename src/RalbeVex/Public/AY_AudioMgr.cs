using UnityEngine;

namespace RalbeVex.Public {
	/// <summary>
	/// The sound switch, and the sounds the game plays from Resources/Sounds.
	/// </summary>
	public static class AY_AudioMgr {
		private static AudioSource s_Source;

		/// <summary>
		/// Kept in the settings file, so it lasts across runs.
		/// </summary>
		public static bool soundMute {
			get { return AY_Data.GetInt("settings", "sound_mute", 0) > 0; }
			set { AY_Data.SetInt("settings", "sound_mute", value ? 1 : 0, true); }
		}

		/// <summary>
		/// Plays nothing while muted.
		/// </summary>
		public static void PlaySound(string name) {
			if (soundMute) {
				return;
			}
			if (s_Source == null) {
				s_Source = new GameObject("AY_AudioMgr").AddComponent<AudioSource>();
			}
			s_Source.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + name));
		}
	}
}
