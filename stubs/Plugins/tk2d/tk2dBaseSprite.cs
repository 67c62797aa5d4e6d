// Stand-in for 2D Toolkit's tk2dBaseSprite: a sprite's tint colour and the name of the sprite it shows.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour {
	public Color color = Color.white;
	public string spriteName;

	public bool SetSprite (string name) {
		spriteName = name;
		return true;
	}
}
