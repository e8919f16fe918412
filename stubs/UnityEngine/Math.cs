// Stand-in for Unity (UnityEngine): vectors, colours and the maths this game calls.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 right => new Vector2(1, 0);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    // Only the alpha: there is no renderer to show the rest.
    public struct Color
    {
        public float a;

        public static Color black => new Color { a = 1 };
    }

    public static class Mathf
    {
        public static float Round(float f) => (float)System.Math.Round(f);
        public static float Abs(float f) => System.Math.Abs(f);
        public static float Sign(float f) => f >= 0 ? 1 : -1;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // The int form leaves out max, the float form takes it in.
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }
}
