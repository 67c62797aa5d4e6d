/*
 * The game's input layer. Device 0 is the keyboard (arrows or WASD move, J accepts and shoots,
 * K cancels, Escape quits); devices 1..4 are the pads read through Input (Joystick{n}Button0
 * accepts and shoots, Button1 cancels, Button6 quits, axes "Joy{n}X" / "Joy{n}Y" move, up = +z).
 * Each component reads the device bound to its slot in the static inputList; one device holds
 * at most one slot.
 */
using UnityEngine;

public class CustomInputManager : MonoBehaviour {

	public InputIndex index;

	public static InputState[] inputList = createList();

	static InputState[] createList () {
		InputState[] list = new InputState[4];
		for (int i = 0; i < list.Length; i++) {
			list[i] = new InputState();
		}
		return list;
	}

	public static void tryInitialize () {
		if (inputList == null) {
			inputList = createList();
		}
	}

	public bool isSet () {
		return inputList[(int)index].isSet;
	}

	public void trySet () {
		for (int d = 0; d <= 4; d++) {
			if (!isBound(d) && isDown(d, KeyCode.J, 0)) {
				InputState state = inputList[(int)index];
				state.isSet = true;
				state.isKeyboard = (d == 0);
				state.padIndex = d;
				return;
			}
		}
	}

	public void reset () {
		inputList[(int)index] = new InputState();
	}

	public Vector3 getDirection () {
		int d = device();
		return d >= 0 ? direction(d) : Vector3.zero;
	}

	public bool isAcceptDown () {
		int d = device();
		return d >= 0 && isDown(d, KeyCode.J, 0);
	}

	public bool isAcceptUp () {
		int d = device();
		return d >= 0 && Input.GetKeyUp(d == 0 ? KeyCode.J : padButton(d, 0));
	}

	public bool isCancelDown () {
		int d = device();
		return d >= 0 && isDown(d, KeyCode.K, 1);
	}

	public bool isShootDown () {
		return isAcceptDown();
	}

	public static bool quit () {
		for (int d = 0; d <= 4; d++) {
			if (isDown(d, KeyCode.Escape, 6)) {
				return true;
			}
		}
		return false;
	}

	public static Vector3 getInputDirection () {
		for (int d = 0; d <= 4; d++) {
			Vector3 dir = direction(d);
			if (dir != Vector3.zero) {
				return dir;
			}
		}
		return Vector3.zero;
	}

	public static bool isInputAcceptDown () {
		for (int d = 0; d <= 4; d++) {
			if (Input.GetKey(d == 0 ? KeyCode.J : padButton(d, 0))) {
				return true;
			}
		}
		return false;
	}

	// The device bound to this slot, or -1 when none is.
	int device () {
		InputState state = inputList[(int)index];
		return !state.isSet ? -1 : (state.isKeyboard ? 0 : state.padIndex);
	}

	static bool isBound (int d) {
		for (int i = 0; i < inputList.Length; i++) {
			if (inputList[i].isSet && (inputList[i].isKeyboard ? 0 : inputList[i].padIndex) == d) {
				return true;
			}
		}
		return false;
	}

	static KeyCode padButton (int pad, int button) {
		return (KeyCode)System.Enum.Parse(typeof(KeyCode), "Joystick" + pad + "Button" + button);
	}

	static bool isDown (int d, KeyCode key, int button) {
		return Input.GetKeyDown(d == 0 ? key : padButton(d, button));
	}

	static Vector3 direction (int d) {
		Vector3 dir = Vector3.zero;
		if (d == 0) {
			if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D)) dir.x += 1f;
			if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A)) dir.x -= 1f;
			if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W)) dir.z += 1f;
			if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S)) dir.z -= 1f;
		} else {
			dir.x = Input.GetAxisRaw("Joy" + d + "X");
			dir.z = Input.GetAxisRaw("Joy" + d + "Y");
		}
		return Vector3.ClampMagnitude(dir, 1f);
	}
}
