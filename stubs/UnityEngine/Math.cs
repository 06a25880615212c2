// Stand-in for Unity's value types and math helpers: Vector2, Vector3, Quaternion (kept as Euler
// angles), Color, Mathf and Random.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => (float)System.Math.Sqrt(x * x + y * y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => $"({x:F1}, {y:F1})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => new Quaternion();
        /// <summary>
        /// Angles are kept as the C# remainder, so -90 stays -90 and 450 becomes 90; Unity's
        /// eulerAngles reads back in the 0 to 360 range, giving 270 for -90.
        /// </summary>
        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = new Vector3(euler.x % 360, euler.y % 360, euler.z % 360) };
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color blue => new Color(0, 0, 1);
    }

    public static class Mathf
    {
        public static float Clamp01(float t) => t < 0 ? 0 : t > 1 ? 1 : t;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Abs(float f) => System.Math.Abs(f);
        public static float Sin(float f) => (float)System.Math.Sin(f);
        public static float MoveTowards(float current, float target, float maxDelta) =>
            System.Math.Abs(target - current) <= maxDelta ? target : current + System.Math.Sign(target - current) * maxDelta;
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// The upper bound is never returned here; Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }
}
