/*
 * An integer pair with component-wise addition and subtraction, equality on both components and a
 * float length; Equals and GetHashCode keep that same equality, so equal values match as
 * dictionary keys.
 */
using System;
using System.Xml.Serialization;

namespace JalleTra.Math
{
	/// <summary>
	/// A whole-number position of a gameplay object, saved as the attributes x and y.
	/// </summary>
	[Serializable]
	public struct Vector2i
	{
		[XmlAttribute("x")]
		public int x;
		[XmlAttribute("y")]
		public int y;

		public Vector2i(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		public float Magnitude
		{
			// The sum of squares is computed in int before the square root, so (3, 4) gives 25 and
			// then 5.
			get { return (float)System.Math.Sqrt(x * x + y * y); }
		}

		public static Vector2i operator +(Vector2i a, Vector2i b)
		{
			return new Vector2i(a.x + b.x, a.y + b.y);
		}

		public static Vector2i operator -(Vector2i a, Vector2i b)
		{
			return new Vector2i(a.x - b.x, a.y - b.y);
		}

		public static bool operator ==(Vector2i a, Vector2i b)
		{
			return a.x == b.x && a.y == b.y;
		}

		public static bool operator !=(Vector2i a, Vector2i b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return obj is Vector2i && this == (Vector2i)obj;
		}

		public override int GetHashCode()
		{
			// Only x and y feed the hash, so equal vectors hash alike; (1, 2) gives 397 ^ 2 = 399.
			return x * 397 ^ y;
		}

		public override string ToString()
		{
			return string.Format("({0}, {1})", x, y);
		}
	}
}
