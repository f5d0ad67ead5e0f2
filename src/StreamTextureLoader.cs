using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Puts the shipped image at spritePath on this object's Image.
/// </summary>
public class StreamTextureLoader : MonoBehaviour {
	public string spritePath;

	public void Load() {
		GetComponent<Image>().sprite = Resources.Load<Sprite>(spritePath);
	}
}
