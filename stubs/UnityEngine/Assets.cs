// Stand-in for Unity: shipped assets, sound output and the scene components the views hold.
// Written from the game's callers; not Unity's source.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Loads what ships in the Resources folder beside the program: text files, PNG images, sounds.
	/// </summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			var files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
			if (files.Length == 0) return null;

			Object asset;
			if (typeof(T) == typeof(TextAsset)) {
				asset = new TextAsset(File.ReadAllText(files[0]));
			}
			else if (typeof(T) == typeof(Sprite)) {
				// The PNG header holds the width and height at bytes 16 and 20.
				var png = File.ReadAllBytes(files[0]);
				asset = new Sprite(new Rect(0, 0, BigEndian(png, 16), BigEndian(png, 20)));
			}
			else {
				asset = (Object)Activator.CreateInstance(typeof(T), true);
			}
			asset.name = Path.GetFileNameWithoutExtension(files[0]);
			return asset as T;
		}

		private static int BigEndian(byte[] bytes, int at)
		{
			return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
		}
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset(string text) { this.text = text; }
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }

		internal Sprite(Rect rect) { this.rect = rect; }
	}

	public class AudioClip : Object
	{
		private AudioClip() { }
	}

	/// <summary>
	/// The sound output: it reports the clip it plays.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null) Debug.LogWarning("AudioSource: no clip to play");
			else Debug.Log("AudioSource: playing " + clip.name);
		}
	}

	public class Canvas : Behaviour { }

	public class Camera : Behaviour { }

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
	}

	public class ParticleSystem : Component
	{
		public float time;
		public float duration = 1f;

		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
