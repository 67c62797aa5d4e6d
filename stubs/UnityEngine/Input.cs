// Stand-in for UnityEngine.Input: keys and axes are set by the host (see Host.press/hold/setAxis).
using System.Collections.Generic;

namespace UnityEngine {
	public static class Input {
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();
		static Dictionary<KeyCode, int> upFrame = new Dictionary<KeyCode, int>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();

		internal static void down (KeyCode key, int frame) { held.Add(key); downFrame[key] = frame; }
		internal static void up (KeyCode key, int frame) { held.Remove(key); upFrame[key] = frame; }
		internal static void clear () { held.Clear(); downFrame.Clear(); upFrame.Clear(); axes.Clear(); }

		static bool at (Dictionary<KeyCode, int> frames, KeyCode key) {
			int f;
			return frames.TryGetValue(key, out f) && f == Time.frameCount;
		}
		public static bool GetKey (KeyCode key) {
			int f;
			return held.Contains(key) && downFrame.TryGetValue(key, out f) && f <= Time.frameCount;
		}
		public static bool GetKeyDown (KeyCode key) { return at(downFrame, key); }
		public static bool GetKeyUp (KeyCode key) { return at(upFrame, key); }
		/// <summary>
		/// An axis that was never set gives 0 here, while Unity throws for an axis name that is not
		/// set up in its Input Manager.
		/// </summary>
		public static float GetAxisRaw (string axisName) {
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}
	}

	public enum KeyCode {
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
		Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9,
		Joystick2Button0 = 370, Joystick2Button1, Joystick2Button2, Joystick2Button3, Joystick2Button4, Joystick2Button5, Joystick2Button6, Joystick2Button7, Joystick2Button8, Joystick2Button9,
		Joystick3Button0 = 390, Joystick3Button1, Joystick3Button2, Joystick3Button3, Joystick3Button4, Joystick3Button5, Joystick3Button6, Joystick3Button7, Joystick3Button8, Joystick3Button9,
		Joystick4Button0 = 410, Joystick4Button1, Joystick4Button2, Joystick4Button3, Joystick4Button4, Joystick4Button5, Joystick4Button6, Joystick4Button7, Joystick4Button8, Joystick4Button9
	}
}
