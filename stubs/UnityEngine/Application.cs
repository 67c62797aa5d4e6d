// Stand-in for UnityEngine.Application, Debug and Screen: loads go through the host's scene table;
// OpenURL, Quit and Debug.Log are recorded and printed.
namespace UnityEngine {
	public static class Application {
		public static int targetFrameRate;
		public static void LoadLevel (string name) { Host.pendingLevel = name; }
		public static void OpenURL (string url) { Host.openedUrls.Add(url); Host.print("OpenURL: " + url); }
		public static void Quit () { Host.quitRequested = true; Host.print("Quit"); }
	}

	public static class Debug {
		public static void Log (object message) { Host.print(message == null ? "Null" : message.ToString()); }
	}

	public static class Screen {
		public static bool showCursor = true;
	}
}
