// A stand-in for Unity's engine, not Unity itself: the vector, colour and maths types that the
// game's scripts use.
namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3 (0, 0, 0);

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			return new Vector3 (Mathf.Lerp (a.x, b.x, t), Mathf.Lerp (a.y, b.y, t), Mathf.Lerp (a.z, b.z, t));
		}
	}

	// Rotation is not modelled: the scripts only hand identity on.
	public struct Quaternion {
		public static Quaternion identity => default;
	}

	public static class Mathf {
		static float Clamp01 (float t) {
			return t < 0 ? 0 : t > 1 ? 1 : t;
		}

		public static float Lerp (float a, float b, float t) {
			return a + (b - a) * Clamp01 (t);
		}

		public static float SmoothStep (float from, float to, float t) {
			t = Clamp01 (t);
			return Lerp (from, to, 3 * t * t - 2 * t * t * t);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b) : this (r, g, b, 1) {
		}

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red => new Color (1, 0, 0);
		public static Color green => new Color (0, 1, 0);
		/// <summary>
		/// Yellow here is pure (1, 1, 0); Unity's Color.yellow is (1, 0.92, 0.016).
		/// </summary>
		public static Color yellow => new Color (1, 1, 0);
		public static Color cyan => new Color (0, 1, 1);
		public static Color magenta => new Color (1, 0, 1);
		public static Color white => new Color (1, 1, 1);
		public static Color clear => new Color (0, 0, 0, 0);

		public static Color Lerp (Color x, Color y, float t) {
			return new Color (Mathf.Lerp (x.r, y.r, t), Mathf.Lerp (x.g, y.g, t), Mathf.Lerp (x.b, y.b, t), Mathf.Lerp (x.a, y.a, t));
		}

		public static Color operator - (Color x, Color y) {
			return new Color (x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
		}
	}
}
