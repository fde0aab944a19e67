// Stand-in for UnityEngine's math types (Quaternion, Mathf, Color, Color32, Rect, Bounds, Matrix4x4, Ray, Plane, Random), written from the project's callers.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        public void Set(float a, float b, float c, float d) { x = a; y = b; z = c; w = d; }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float x2 = q.x * 2, y2 = q.y * 2, z2 = q.z * 2;
            float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2, xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
            float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
            return new Vector3((1 - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
                (xy + wz) * v.x + (1 - (xx + zz)) * v.y + (yz - wx) * v.z,
                (xz - wy) * v.x + (yz + wx) * v.y + (1 - (xx + yy)) * v.z);
        }

        public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 0.999999f;
        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
        public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        public static Quaternion Inverse(Quaternion q) { var n = Dot(q, q); return n == 0 ? identity : new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n); }
        public Quaternion normalized { get { var m = (float)Math.Sqrt(Dot(this, this)); return m < 1e-6f ? identity : new Quaternion(x / m, y / m, z / m, w / m); } }
        public static Quaternion Normalize(Quaternion q) => q.normalized;
        public static float Angle(Quaternion a, Quaternion b) { var d = Math.Min(Math.Abs(Dot(a, b)), 1f); return d > 0.999999f ? 0 : (float)Math.Acos(d) * 2 * Mathf.Rad2Deg; }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            axis = axis.normalized;
            var h = angle * Mathf.Deg2Rad * 0.5f;
            var s = (float)Math.Sin(h);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
        }

        // Unity order: rotate about z, then x, then y.
        public static Quaternion Euler(float ex, float ey, float ez) => AngleAxis(ey, Vector3.up) * AngleAxis(ex, Vector3.right) * AngleAxis(ez, Vector3.forward);
        public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

        public Vector3 eulerAngles
        {
            get
            {
                var sinx = 2 * (w * x - y * z);
                float ex, ey, ez;
                if (Math.Abs(sinx) >= 0.99999f)
                {
                    ex = Math.Sign(sinx) * 90f;
                    ey = (float)Math.Atan2(2 * (x * y - w * z) * -Math.Sign(sinx), 1 - 2 * (y * y + z * z)) * Mathf.Rad2Deg;
                    ez = 0;
                }
                else
                {
                    ex = (float)Math.Asin(sinx) * Mathf.Rad2Deg;
                    ey = (float)Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y)) * Mathf.Rad2Deg;
                    ez = (float)Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z)) * Mathf.Rad2Deg;
                }
                return new Vector3(Mathf.Repeat(ex, 360), Mathf.Repeat(ey, 360), Mathf.Repeat(ez, 360));
            }
            set => this = Euler(value);
        }

        public static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            from = from.normalized; to = to.normalized;
            var d = Vector3.Dot(from, to);
            if (d < -0.999999f)
            {
                var axis = Vector3.Cross(Vector3.right, from);
                if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(Vector3.up, from);
                return AngleAxis(180, axis);
            }
            var c = Vector3.Cross(from, to);
            return new Quaternion(c.x, c.y, c.z, 1 + d).normalized;
        }

        public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
        public static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            forward = forward.normalized;
            // A zero forward vector silently yields identity here. Unity also returns identity but
            // logs a "Look rotation viewing vector is zero" message.
            if (forward.sqrMagnitude < 1e-10f) return identity;
            var right = Vector3.Cross(up, forward);
            if (right.sqrMagnitude < 1e-10f) return FromToRotation(Vector3.forward, forward);
            right = right.normalized;
            up = Vector3.Cross(forward, right);
            float m00 = right.x, m01 = up.x, m02 = forward.x, m10 = right.y, m11 = up.y, m12 = forward.y, m20 = right.z, m21 = up.z, m22 = forward.z;
            float tr = m00 + m11 + m22;
            Quaternion q;
            if (tr > 0) { var s = (float)Math.Sqrt(tr + 1) * 2; q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s); }
            else if (m00 > m11 && m00 > m22) { var s = (float)Math.Sqrt(1 + m00 - m11 - m22) * 2; q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s); }
            else if (m11 > m22) { var s = (float)Math.Sqrt(1 + m11 - m00 - m22) * 2; q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s); }
            else { var s = (float)Math.Sqrt(1 + m22 - m00 - m11) * 2; q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s); }
            return q.normalized;
        }

        public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            var d = Dot(a, b);
            if (d < 0) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); d = -d; }
            if (d > 0.9995f) return LerpUnclamped(a, b, t);
            var th = (float)Math.Acos(d); var s = (float)Math.Sin(th);
            float wa = (float)Math.Sin((1 - t) * th) / s, wb = (float)Math.Sin(t * th) / s;
            return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
        }
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => SlerpUnclamped(a, b, Mathf.Clamp01(t));
        public static Quaternion LerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            if (Dot(a, b) < 0) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            return new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t).normalized;
        }
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => LerpUnclamped(a, b, Mathf.Clamp01(t));
        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDeg) { var a = Angle(from, to); return a == 0 ? to : SlerpUnclamped(from, to, Math.Min(1f, maxDeg / a)); }

        public bool Equals(Quaternion o) => x.Equals(o.x) && y.Equals(o.y) && z.Equals(o.z) && w.Equals(o.w);
        public override bool Equals(object o) => o is Quaternion q && Equals(q);
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1}, {w:F1})";
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float NegativeInfinity = float.NegativeInfinity;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public static readonly float Epsilon = float.Epsilon;
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Tan(float f) => (float)Math.Tan(f);
        public static float Asin(float f) => (float)Math.Asin(f);
        public static float Acos(float f) => (float)Math.Acos(f);
        public static float Atan(float f) => (float)Math.Atan(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int f) => Math.Abs(f);
        public static float Min(float a, float b) => a < b ? a : b;
        /// <summary>
        /// With an empty array, v[0] throws IndexOutOfRangeException, as do the other params
        /// overloads of Min and Max below. Unity returns 0 for an empty list.
        /// </summary>
        public static float Min(params float[] v) { var r = v[0]; foreach (var x in v) if (x < r) r = x; return r; }
        public static int Min(int a, int b) => a < b ? a : b;
        public static int Min(params int[] v) { var r = v[0]; foreach (var x in v) if (x < r) r = x; return r; }
        public static float Max(float a, float b) => a > b ? a : b;
        public static float Max(params float[] v) { var r = v[0]; foreach (var x in v) if (x > r) r = x; return r; }
        public static int Max(int a, int b) => a > b ? a : b;
        public static int Max(params int[] v) { var r = v[0]; foreach (var x in v) if (x > r) r = x; return r; }
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Exp(float p) => (float)Math.Exp(p);
        public static float Log(float f, float p) => (float)Math.Log(f, p);
        public static float Log(float f) => (float)Math.Log(f);
        public static float Log10(float f) => (float)Math.Log10(f);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Round(float f) => (float)Math.Round(f, MidpointRounding.ToEven);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
        public static float Sign(float f) => f >= 0 ? 1f : -1f;
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => v < 0 ? 0 : v > 1 ? 1 : v;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float LerpUnclamped(float a, float b, float t) => a + (b - a) * t;
        public static float LerpAngle(float a, float b, float t) { var d = Repeat(b - a, 360); if (d > 180) d -= 360; return a + d * Clamp01(t); }
        public static float InverseLerp(float a, float b, float v) => a != b ? Clamp01((v - a) / (b - a)) : 0;
        public static float MoveTowards(float c, float t, float d) => Math.Abs(t - c) <= d ? t : c + Sign(t - c) * d;
        public static float MoveTowardsAngle(float c, float t, float d) { var da = DeltaAngle(c, t); if (-d < da && da < d) return t; return MoveTowards(c, c + da, d); }
        public static float SmoothStep(float from, float to, float t) { t = Clamp01(t); t = -2f * t * t * t + 3f * t * t; return to * t + from * (1 - t); }
        public static float Repeat(float t, float length) => Clamp(t - Floor(t / length) * length, 0, length);
        public static float PingPong(float t, float length) { t = Repeat(t, length * 2); return length - Math.Abs(t - length); }
        public static float DeltaAngle(float c, float t) { var d = Repeat(t - c, 360); if (d > 180) d -= 360; return d; }
        public static bool Approximately(float a, float b) => Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8);
        public static bool IsPowerOfTwo(int v) => v > 0 && (v & (v - 1)) == 0;
        public static int NextPowerOfTwo(int v) { var r = 1; while (r < v) r <<= 1; return r; }
        public static int ClosestPowerOfTwo(int v) { var n = NextPowerOfTwo(v); var p = n >> 1; return v - p < n - v ? p : n; }
        public static float SmoothDamp(float cur, float target, ref float vel, float smoothTime) => SmoothDamp(cur, target, ref vel, smoothTime, Infinity, Time.deltaTime);
        public static float SmoothDamp(float cur, float target, ref float vel, float smoothTime, float maxSpeed) => SmoothDamp(cur, target, ref vel, smoothTime, maxSpeed, Time.deltaTime);
        public static float SmoothDamp(float cur, float target, ref float vel, float smoothTime, float maxSpeed, float dt)
        {
            smoothTime = Math.Max(0.0001f, smoothTime);
            float omega = 2f / smoothTime, x = omega * dt, exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = cur - target, orig = target, maxChange = maxSpeed * smoothTime;
            change = Clamp(change, -maxChange, maxChange);
            target = cur - change;
            float temp = (vel + omega * change) * dt;
            vel = (vel - omega * temp) * exp;
            float output = target + (change + temp) * exp;
            if (orig - cur > 0 == output > orig) { output = orig; vel = dt > 0 ? (output - orig) / dt : 0; }
            return output;
        }
        public static float PerlinNoise(float x, float y)
        {
            // value noise with smooth interpolation, in [0,1]
            int xi = FloorToInt(x), yi = FloorToInt(y);
            float xf = x - xi, yf = y - yi;
            // This is hashed value noise, not Perlin's gradient noise, so the result for a given
            // (x, y) differs from Unity's Mathf.PerlinNoise. Anything tuned against Unity's
            // output, such as thresholds or generated terrain, comes out differently here. Lattice
            // values are masked to 16 bits and divided by 65535, and the smoothstep weights keep
            // the blend of the four corners within [0,1].
            float Hash(int a, int b) { unchecked { var h = a * 374761393 + b * 668265263; h = (h ^ (h >> 13)) * 1274126177; return ((h ^ (h >> 16)) & 0xffff) / 65535f; } }
            float u = xf * xf * (3 - 2 * xf), v = yf * yf * (3 - 2 * yf);
            return LerpUnclamped(LerpUnclamped(Hash(xi, yi), Hash(xi + 1, yi), u), LerpUnclamped(Hash(xi, yi + 1), Hash(xi + 1, yi + 1), u), v);
        }
        /// <summary>
        /// A plain 2.2 power is used in both directions. Unity's conversions follow the piecewise
        /// sRGB curve, so values differ slightly, most visibly near black, where the sRGB curve is
        /// linear.
        /// </summary>
        public static float GammaToLinearSpace(float v) => Pow(v, 2.2f);
        public static float LinearToGammaSpace(float v) => Pow(v, 1 / 2.2f);
    }

    [Serializable]
    public struct Color : IEquatable<Color>
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1) { }
        /// <summary>
        /// Any index other than 0, 1 or 2, including negative or too large ones, reads or writes a
        /// here. Unity throws IndexOutOfRangeException for indices outside 0 to 3.
        /// </summary>
        public float this[int i] { get => i == 0 ? r : i == 1 ? g : i == 2 ? b : a; set { if (i == 0) r = value; else if (i == 1) g = value; else if (i == 2) b = value; else a = value; } }
        public static Color white => new Color(1, 1, 1, 1);
        public static Color black => new Color(0, 0, 0, 1);
        public static Color red => new Color(1, 0, 0, 1);
        public static Color green => new Color(0, 1, 0, 1);
        public static Color blue => new Color(0, 0, 1, 1);
        public static Color yellow => new Color(1, 0.92156863f, 0.015686275f, 1);
        public static Color cyan => new Color(0, 1, 1, 1);
        public static Color magenta => new Color(1, 0, 1, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1);
        public static Color grey => gray;
        public static Color clear => new Color(0, 0, 0, 0);
        public float grayscale => 0.299f * r + 0.587f * g + 0.114f * b;
        public float maxColorComponent => Math.Max(r, Math.Max(g, b));
        public Color linear => new Color(Mathf.GammaToLinearSpace(r), Mathf.GammaToLinearSpace(g), Mathf.GammaToLinearSpace(b), a);
        public Color gamma => new Color(Mathf.LinearToGammaSpace(r), Mathf.LinearToGammaSpace(g), Mathf.LinearToGammaSpace(b), a);
        public static Color Lerp(Color a, Color b, float t) { t = Mathf.Clamp01(t); return LerpUnclamped(a, b, t); }
        public static Color LerpUnclamped(Color a, Color b, float t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        public static void RGBToHSV(Color c, out float h, out float s, out float v)
        {
            float max = Math.Max(c.r, Math.Max(c.g, c.b)), min = Math.Min(c.r, Math.Min(c.g, c.b)), d = max - min;
            v = max; s = max > 0 ? d / max : 0;
            if (d <= 0) { h = 0; return; }
            if (max == c.r) h = (c.g - c.b) / d; else if (max == c.g) h = 2 + (c.b - c.r) / d; else h = 4 + (c.r - c.g) / d;
            h /= 6; if (h < 0) h += 1;
        }
        public static Color HSVToRGB(float h, float s, float v)
        {
            if (s <= 0) return new Color(v, v, v);
            h = Mathf.Repeat(h, 1) * 6; var i = (int)h; var f = h - i;
            float p = v * (1 - s), q = v * (1 - s * f), t = v * (1 - s * (1 - f));
            switch (i) { case 0: return new Color(v, t, p); case 1: return new Color(q, v, p); case 2: return new Color(p, v, t); case 3: return new Color(p, q, v); case 4: return new Color(t, p, v); default: return new Color(v, p, q); }
        }
        public static Color operator +(Color a, Color b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
        public static Color operator -(Color a, Color b) => new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a);
        public static Color operator *(Color a, Color b) => new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a);
        public static Color operator *(Color a, float f) => new Color(a.r * f, a.g * f, a.b * f, a.a * f);
        public static Color operator *(float f, Color a) => a * f;
        public static Color operator /(Color a, float f) => new Color(a.r / f, a.g / f, a.b / f, a.a / f);
        public static bool operator ==(Color a, Color b) => (Vector4)a == (Vector4)b;
        public static bool operator !=(Color a, Color b) => !(a == b);
        public static implicit operator Vector4(Color c) => new Vector4(c.r, c.g, c.b, c.a);
        public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);
        public bool Equals(Color o) => r.Equals(o.r) && g.Equals(o.g) && b.Equals(o.b) && a.Equals(o.a);
        public override bool Equals(object o) => o is Color c && Equals(c);
        public override int GetHashCode() => ((Vector4)this).GetHashCode();
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    [Serializable]
    public struct Color32 : IEquatable<Color32>
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color32(Color c) => new Color32(B(c.r), B(c.g), B(c.b), B(c.a));
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        static byte B(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255f);
        /// <summary>
        /// The lerp goes through Color, clamping t and rounding each channel to the nearest byte.
        /// Unity's Color32.Lerp works on the bytes and truncates, so a result can be one step
        /// higher here. For example, a.r 0, b.r 10 and t 0.27 give 2.7, which becomes 3 here and 2
        /// in Unity.
        /// </summary>
        public static Color32 Lerp(Color32 a, Color32 b, float t) => Color.Lerp(a, b, t);
        public bool Equals(Color32 o) => r == o.r && g == o.g && b == o.b && a == o.a;
        public override bool Equals(object o) => o is Color32 c && Equals(c);
        public override int GetHashCode() => r | g << 8 | b << 16 | a << 24;
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }
        public Rect(Rect r) : this(r.x, r.y, r.width, r.height) { }
        public static Rect zero => new Rect(0, 0, 0, 0);
        public Vector2 position { get => new Vector2(x, y); set { x = value.x; y = value.y; } }
        public Vector2 size { get => new Vector2(width, height); set { width = value.x; height = value.y; } }
        public Vector2 center { get => new Vector2(x + width / 2, y + height / 2); set { x = value.x - width / 2; y = value.y - height / 2; } }
        public Vector2 min { get => new Vector2(xMin, yMin); set { xMin = value.x; yMin = value.y; } }
        public Vector2 max { get => new Vector2(xMax, yMax); set { xMax = value.x; yMax = value.y; } }
        /// <summary>
        /// In Unity, xMin is x and xMax is x + width as stored. These getters instead take the
        /// smaller and larger edge, so a rect with negative width or height behaves as its mirrored
        /// positive rect in Contains, Overlaps, min and max. For example, Rect(10, 0, -4, 1) has
        /// xMin 6 and xMax 10 here.
        /// </summary>
        public float xMin { get => Math.Min(x, x + width); set { var m = xMax; x = value; width = m - x; } }
        public float yMin { get => Math.Min(y, y + height); set { var m = yMax; y = value; height = m - y; } }
        public float xMax { get => Math.Max(x, x + width); set => width = value - x; }
        public float yMax { get => Math.Max(y, y + height); set => height = value - y; }
        public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax) => new Rect(xmin, ymin, xmax - xmin, ymax - ymin);
        public void Set(float nx, float ny, float w, float h) { x = nx; y = ny; width = w; height = h; }
        public bool Contains(Vector2 p) => p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax;
        public bool Contains(Vector3 p) => Contains((Vector2)p);
        public bool Contains(Vector3 p, bool allowInverse) => allowInverse ? p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax : Contains(p) && width >= 0 && height >= 0;
        /// <summary>
        /// allowInverse is ignored. Because the edge getters already normalize negative sizes,
        /// every overlap test here acts like Unity's allowInverse true case.
        /// </summary>
        public bool Overlaps(Rect o, bool allowInverse) => Overlaps(o);
        public bool Overlaps(Rect o) => o.xMax > xMin && o.xMin < xMax && o.yMax > yMin && o.yMin < yMax;
        public static bool operator ==(Rect a, Rect b) => a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
        public static bool operator !=(Rect a, Rect b) => !(a == b);
        public bool Equals(Rect o) => this == o;
        public override bool Equals(object o) => o is Rect r && Equals(r);
        public override int GetHashCode() => x.GetHashCode() ^ (width.GetHashCode() << 2) ^ (y.GetHashCode() >> 2) ^ (height.GetHashCode() >> 1);
        public override string ToString() => $"(x:{x:F2}, y:{y:F2}, width:{width:F2}, height:{height:F2})";
    }

    [Serializable]
    public struct Bounds : IEquatable<Bounds>
    {
        Vector3 m_Center, m_Extents;
        public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }
        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 size { get => m_Extents * 2; set => m_Extents = value * 0.5f; }
        public Vector3 extents { get => m_Extents; set => m_Extents = value; }
        public Vector3 min { get => m_Center - m_Extents; set => SetMinMax(value, max); }
        public Vector3 max { get => m_Center + m_Extents; set => SetMinMax(min, value); }
        public void SetMinMax(Vector3 mn, Vector3 mx) { m_Extents = (mx - mn) * 0.5f; m_Center = mn + m_Extents; }
        public void Encapsulate(Vector3 p) => SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p));
        public void Encapsulate(Bounds b) { Encapsulate(b.min); Encapsulate(b.max); }
        public void Expand(float a) { m_Extents += new Vector3(a, a, a) * 0.5f; }
        public void Expand(Vector3 a) { m_Extents += a * 0.5f; }
        public bool Contains(Vector3 p) { var a = min; var b = max; return p.x >= a.x && p.y >= a.y && p.z >= a.z && p.x <= b.x && p.y <= b.y && p.z <= b.z; }
        public bool Intersects(Bounds o) { var a = min; var b = max; var c = o.min; var d = o.max; return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z; }
        public Vector3 ClosestPoint(Vector3 p) => Vector3.Max(min, Vector3.Min(max, p));
        public float SqrDistance(Vector3 p) => (ClosestPoint(p) - p).sqrMagnitude;
        public bool IntersectRay(Ray ray) => IntersectRay(ray, out _);
        public bool IntersectRay(Ray ray, out float distance)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; var a = min; var b = max;
            for (int i = 0; i < 3; i++)
            {
                var o = ray.origin[i]; var d = ray.direction[i];
                if (Math.Abs(d) < 1e-8f) { if (o < a[i] || o > b[i]) { distance = 0; return false; } continue; }
                float t1 = (a[i] - o) / d, t2 = (b[i] - o) / d;
                if (t1 > t2) { var t = t1; t1 = t2; t2 = t; }
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
            }
            distance = Math.Max(0, tmin);
            return tmax >= Math.Max(0, tmin);
        }
        public static bool operator ==(Bounds a, Bounds b) => a.center == b.center && a.extents == b.extents;
        public static bool operator !=(Bounds a, Bounds b) => !(a == b);
        public bool Equals(Bounds o) => m_Center.Equals(o.m_Center) && m_Extents.Equals(o.m_Extents);
        public override bool Equals(object o) => o is Bounds b && Equals(b);
        public override int GetHashCode() => m_Center.GetHashCode() ^ (m_Extents.GetHashCode() << 2);
        public override string ToString() => $"Center: {m_Center}, Extents: {m_Extents}";
    }

    [Serializable]
    public struct Matrix4x4
    {
        public float m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33;
        public float this[int row, int col]
        {
            get => this[row + col * 4];
            set => this[row + col * 4] = value;
        }
        /// <summary>
        /// Any index outside 0 to 14, including negative ones, falls to the default branch and
        /// reads or writes m33. Unity throws IndexOutOfRangeException for indices outside 0 to 15.
        /// The same holds through the [row, col] indexer for any row and column that map outside
        /// that range.
        /// </summary>
        public float this[int i]
        {
            get { switch (i) { case 0: return m00; case 1: return m10; case 2: return m20; case 3: return m30; case 4: return m01; case 5: return m11; case 6: return m21; case 7: return m31; case 8: return m02; case 9: return m12; case 10: return m22; case 11: return m32; case 12: return m03; case 13: return m13; case 14: return m23; default: return m33; } }
            set { switch (i) { case 0: m00 = value; break; case 1: m10 = value; break; case 2: m20 = value; break; case 3: m30 = value; break; case 4: m01 = value; break; case 5: m11 = value; break; case 6: m21 = value; break; case 7: m31 = value; break; case 8: m02 = value; break; case 9: m12 = value; break; case 10: m22 = value; break; case 11: m32 = value; break; case 12: m03 = value; break; case 13: m13 = value; break; case 14: m23 = value; break; default: m33 = value; break; } }
        }
        public static Matrix4x4 zero => new Matrix4x4();
        public static Matrix4x4 identity => new Matrix4x4 { m00 = 1, m11 = 1, m22 = 1, m33 = 1 };
        public Vector4 GetColumn(int c) => new Vector4(this[0, c], this[1, c], this[2, c], this[3, c]);
        public Vector4 GetRow(int r) => new Vector4(this[r, 0], this[r, 1], this[r, 2], this[r, 3]);
        public void SetColumn(int c, Vector4 v) { this[0, c] = v.x; this[1, c] = v.y; this[2, c] = v.z; this[3, c] = v.w; }
        public void SetRow(int r, Vector4 v) { this[r, 0] = v.x; this[r, 1] = v.y; this[r, 2] = v.z; this[r, 3] = v.w; }
        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            var r = new Matrix4x4();
            for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) { float s = 0; for (int k = 0; k < 4; k++) s += a[i, k] * b[k, j]; r[i, j] = s; }
            return r;
        }
        public static Vector4 operator *(Matrix4x4 m, Vector4 v) => new Vector4(
            m.m00 * v.x + m.m01 * v.y + m.m02 * v.z + m.m03 * v.w, m.m10 * v.x + m.m11 * v.y + m.m12 * v.z + m.m13 * v.w,
            m.m20 * v.x + m.m21 * v.y + m.m22 * v.z + m.m23 * v.w, m.m30 * v.x + m.m31 * v.y + m.m32 * v.z + m.m33 * v.w);
        /// <summary>
        /// When the transformed w is 0, the point is returned undivided here. Unity's MultiplyPoint
        /// always divides by w, which gives infinite or NaN components in that case. Skipping the
        /// division when w is 1 gives the same result as dividing.
        /// </summary>
        public Vector3 MultiplyPoint(Vector3 p) { var v = this * new Vector4(p.x, p.y, p.z, 1); return v.w != 0 && v.w != 1 ? (Vector3)v / v.w : (Vector3)v; }
        public Vector3 MultiplyPoint3x4(Vector3 p) => this * new Vector4(p.x, p.y, p.z, 1);
        public Vector3 MultiplyVector(Vector3 p) => this * new Vector4(p.x, p.y, p.z, 0);
        public static Matrix4x4 Translate(Vector3 v) { var m = identity; m.m03 = v.x; m.m13 = v.y; m.m23 = v.z; return m; }
        public static Matrix4x4 Scale(Vector3 v) => new Matrix4x4 { m00 = v.x, m11 = v.y, m22 = v.z, m33 = 1 };
        public static Matrix4x4 Rotate(Quaternion q)
        {
            var m = identity;
            Vector3 c0 = q * Vector3.right, c1 = q * Vector3.up, c2 = q * Vector3.forward;
            m.m00 = c0.x; m.m10 = c0.y; m.m20 = c0.z; m.m01 = c1.x; m.m11 = c1.y; m.m21 = c1.z; m.m02 = c2.x; m.m12 = c2.y; m.m22 = c2.z;
            return m;
        }
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => Translate(pos) * Rotate(q) * Scale(s);
        public void SetTRS(Vector3 pos, Quaternion q, Vector3 s) { this = TRS(pos, q, s); }
        public Matrix4x4 inverse => Inverse(this);
        public Matrix4x4 transpose { get { var r = new Matrix4x4(); for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) r[i, j] = this[j, i]; return r; } }
        public static Matrix4x4 Inverse(Matrix4x4 m)
        {
            var a = new double[4, 8];
            for (int i = 0; i < 4; i++) { for (int j = 0; j < 4; j++) a[i, j] = m[i, j]; a[i, i + 4] = 1; }
            for (int c = 0; c < 4; c++)
            {
                int p = c; for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r, c]) > Math.Abs(a[p, c])) p = r;
                if (Math.Abs(a[p, c]) < 1e-12) return zero;
                for (int j = 0; j < 8; j++) { var t = a[c, j]; a[c, j] = a[p, j]; a[p, j] = t; }
                var d = a[c, c]; for (int j = 0; j < 8; j++) a[c, j] /= d;
                for (int r = 0; r < 4; r++) if (r != c) { var f = a[r, c]; for (int j = 0; j < 8; j++) a[r, j] -= f * a[c, j]; }
            }
            var res = new Matrix4x4();
            for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) res[i, j] = (float)a[i, j + 4];
            return res;
        }
        public static Matrix4x4 Ortho(float l, float r, float b, float t, float n, float f)
        {
            var m = identity; m.m00 = 2 / (r - l); m.m11 = 2 / (t - b); m.m22 = -2 / (f - n);
            m.m03 = -(r + l) / (r - l); m.m13 = -(t + b) / (t - b); m.m23 = -(f + n) / (f - n); return m;
        }
        public static Matrix4x4 Perspective(float fov, float aspect, float n, float f)
        {
            var c = 1 / (float)Math.Tan(fov * Mathf.Deg2Rad / 2); var m = new Matrix4x4();
            m.m00 = c / aspect; m.m11 = c; m.m22 = -(f + n) / (f - n); m.m23 = -2 * f * n / (f - n); m.m32 = -1; return m;
        }
        public override string ToString() => $"{m00}\t{m01}\t{m02}\t{m03}\n{m10}\t{m11}\t{m12}\t{m13}\n{m20}\t{m21}\t{m22}\t{m23}\n{m30}\t{m31}\t{m32}\t{m33}\n";
    }

    public struct Ray
    {
        Vector3 m_Direction;
        public Vector3 origin;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_Direction = direction.normalized; }
        public Vector3 direction { get => m_Direction; set => m_Direction = value.normalized; }
        public Vector3 GetPoint(float d) => origin + m_Direction * d;
        public override string ToString() => $"Origin: {origin}, Dir: {m_Direction}";
    }

    public struct Plane
    {
        Vector3 m_Normal; float m_Distance;
        public Plane(Vector3 inNormal, Vector3 inPoint) { m_Normal = inNormal.normalized; m_Distance = -Vector3.Dot(m_Normal, inPoint); }
        public Plane(Vector3 inNormal, float d) { m_Normal = inNormal.normalized; m_Distance = d; }
        public Plane(Vector3 a, Vector3 b, Vector3 c) { m_Normal = Vector3.Cross(b - a, c - a).normalized; m_Distance = -Vector3.Dot(m_Normal, a); }
        public Vector3 normal { get => m_Normal; set => m_Normal = value; }
        public float distance { get => m_Distance; set => m_Distance = value; }
        public void SetNormalAndPosition(Vector3 n, Vector3 p) { m_Normal = n.normalized; m_Distance = -Vector3.Dot(m_Normal, p); }
        public float GetDistanceToPoint(Vector3 p) => Vector3.Dot(m_Normal, p) + m_Distance;
        public bool GetSide(Vector3 p) => GetDistanceToPoint(p) > 0;
        public Vector3 ClosestPointOnPlane(Vector3 p) => p - m_Normal * GetDistanceToPoint(p);
        public bool Raycast(Ray ray, out float enter)
        {
            var vdot = Vector3.Dot(ray.direction, m_Normal); var ndot = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
            if (Math.Abs(vdot) < 1e-6f) { enter = 0; return false; }
            enter = ndot / vdot; return enter > 0;
        }
    }

    public static class Random
    {
        static System.Random s_Rng = new System.Random();
        public static void InitState(int seed) { s_Rng = new System.Random(seed); }
        public static int seed { set => InitState(value); }
        /// <summary>
        /// value and the float Range draw from NextDouble, which is below 1 before the cast to
        /// float. Unity documents both as inclusive of max, so Range(0f, 10f) here is meant to lie
        /// in [0, 10) rather than [0, 10].
        /// </summary>
        public static float value => (float)s_Rng.NextDouble();
        public static float Range(float min, float max) => min + (float)s_Rng.NextDouble() * (max - min);
        public static int Range(int min, int max) => max <= min ? min : s_Rng.Next(min, max);
        public static Vector2 insideUnitCircle { get { var a = value * 2 * Mathf.PI; var r = Mathf.Sqrt(value); return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r); } }
        public static Vector3 onUnitSphere { get { var z = Range(-1f, 1f); var a = value * 2 * Mathf.PI; var r = Mathf.Sqrt(1 - z * z); return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z); } }
        public static Vector3 insideUnitSphere => onUnitSphere * Mathf.Pow(value, 1f / 3f);
        public static Quaternion rotation => Quaternion.Euler(value * 360, value * 360, value * 360);
        public static Color ColorHSV() => Color.HSVToRGB(value, value, value);
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        /// <summary>
        /// Only Unity's built-in layer names are known here, at their built-in indices. NameToLayer
        /// therefore returns -1 for any layer defined in a project's settings, and GetMask leaves
        /// such names out of the mask. Unity looks names up in the project's layer settings.
        /// </summary>
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string n) => Array.IndexOf(s_Names, n);
        public static string LayerToName(int l) => l >= 0 && l < s_Names.Length ? s_Names[l] : "";
        public static int GetMask(params string[] names) { int m = 0; foreach (var n in names) { var l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
    }
}
