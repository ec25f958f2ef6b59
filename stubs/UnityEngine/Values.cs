// Stand-in for the game engine (UnityEngine): the value types, maths helpers, enums and attributes
// the scripts use.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public static int Clamp(int value, int min, int max) { return Math.Min(Math.Max(value, min), max); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public enum KeyCode { A, D, LeftArrow, RightArrow, Escape }

	public enum RuntimePlatform { Android, IPhonePlayer }

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		/// <summary>
		/// Both bounds are discarded, unlike Unity's RangeAttribute, which keeps them as public min
		/// and max fields.
		/// </summary>
		public RangeAttribute(float min, float max) { }
	}

	public class GUIStyle
	{
		public int fontSize;
	}

	public static class GUI
	{
		// Nothing is drawn and nothing typed here: the field keeps its text.
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			return text.Length > maxLength ? text.Substring(0, maxLength) : text;
		}
	}
}
