// Stand-in for the Unity engine: Color (float channels) and Color32 (declared only).
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Color : IEquatable<Color>
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

		public bool Equals(Color other) { return r == other.r && g == other.g && b == other.b && a == other.a; }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	/// <summary>
	/// Unity's Color32 has r, g, b, a bytes; this one has none.
	/// </summary>
	public struct Color32
	{
	}
}
