// Stand-in for 2D Toolkit's tk2dSpriteAnimator: remembers the clip it was told to play.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour {
	public string clipName;

	public void Play (string name) {
		clipName = name;
	}
}
