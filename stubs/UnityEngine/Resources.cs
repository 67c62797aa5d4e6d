// Stand-in for UnityEngine.Resources and the asset types: Load finds a blank placeholder file under
// Resources/ next to the program (.mat -> Material, .png -> Texture2D).
using System;
using System.IO;

namespace UnityEngine {
	public static class Resources {
		public static Object Load (string path) {
			string root = Path.Combine(AppContext.BaseDirectory, "Resources");
			if (File.Exists(Path.Combine(root, path + ".mat"))) return new Material { name = Path.GetFileName(path) };
			if (File.Exists(Path.Combine(root, path + ".png"))) return new Texture2D { name = Path.GetFileName(path) };
			return null;
		}
	}

	public class Material : Object {
		public Color color = Color.white;
		public Texture mainTexture;
		public void SetColor (string property, Color c) { if (property == "_Color") color = c; }
		public void SetTexture (string property, Texture t) { if (property == "_MainTex") mainTexture = t; }
	}
	public class Texture : Object { }
	public class Texture2D : Texture { }

	[Serializable]
	public class AnimationCurve {
		public float[] times = new float[0];
		public float[] values = new float[0];
		/// A blank curve (no keys) acts as the linear curve 0..1.
		public float Evaluate (float t) {
			if (times.Length == 0) return t;
			if (t <= times[0]) return values[0];
			for (int i = 1; i < times.Length; i++)
				if (t <= times[i]) return Mathf.Lerp(values[i - 1], values[i], (t - times[i - 1]) / (times[i] - times[i - 1]));
			return values[values.Length - 1];
		}
	}
}
