namespace Common
{
	public struct Color
	{
		public byte R, G, B, A;

		public Color(byte r, byte g, byte b, byte a)
		{
			R = r; G = g; B = b; A = a;
		}
	}

	public struct Vector2
	{
		public float X, Y;

		public Vector2(float x, float y)
		{
			X = x; Y = y;
		}
	}

	public struct Vector3
	{
		public float X, Y, Z;

		public Vector3(float x, float y, float z)
		{
			X = x; Y = y; Z = z;
		}
	}

	public struct Vector4
	{
		public float X, Y, Z, W;

		public Vector4(float x, float y, float z, float w)
		{
			X = x; Y = y; Z = z; W = w;
		}
	}

	public struct Quaternion
	{
		public float X, Y, Z, W;

		public Quaternion(float x, float y, float z, float w)
		{
			X = x; Y = y; Z = z; W = w;
		}
	}

	/// <summary>
	/// Row-major, as MonoGame's Matrix: M41, M42 and M43 hold the translation.
	/// </summary>
	public struct Matrix
	{
		public float M11, M12, M13, M14;
		public float M21, M22, M23, M24;
		public float M31, M32, M33, M34;
		public float M41, M42, M43, M44;
	}

	public struct Point
	{
		public int X, Y;

		public Point(int x, int y)
		{
			X = x; Y = y;
		}
	}

	public struct Rectangle
	{
		public int X, Y, Width, Height;

		public Rectangle(int x, int y, int width, int height)
		{
			X = x; Y = y; Width = width; Height = height;
		}

		public Point Location => new Point(X, Y);

		public Point Size => new Point(Width, Height);
	}
}
