/*
 * Records one player's input source: set flag, keyboard or pad, and index.
 */
using Rewired;
using Rewired.Utils.Platforms.Windows;
using UnityEngine;

public class InputState {

	public bool isSet;
	public bool isKeyboard;
	public KeyboardIndex keyboardIndex;
	public int padIndex;
}
