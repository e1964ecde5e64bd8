// Stand-in for the Unity engine's value types: vectors, rotation, colour, rectangle, bounds and
// animation curve, with the engine's arithmetic.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Vector2 : IEquatable<Vector2>
    {
        public float x, y;

        public Vector2(float X, float Y) { x = X; y = Y; }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 right => new Vector2(1, 0);

        /// <summary>
        /// Any index other than 0 reads or writes y in this stub, unlike Unity, which throws
        /// IndexOutOfRangeException for an index outside 0 and 1.
        /// </summary>
        public float this[int Index]
        {
            get => Index == 0 ? x : y;
            set { if (Index == 0) x = value; else y = value; }
        }

        public float magnitude => Mathf.Sqrt(x * x + y * y);
        public float sqrMagnitude => x * x + y * y;
        public Vector2 normalized => magnitude > 1E-05f ? this / magnitude : zero;

        public static Vector2 Scale(Vector2 A, Vector2 B) => new Vector2(A.x * B.x, A.y * B.y);
        public static float Distance(Vector2 A, Vector2 B) => (A - B).magnitude;
        public static float Dot(Vector2 A, Vector2 B) => A.x * B.x + A.y * B.y;
        public static Vector2 Lerp(Vector2 A, Vector2 B, float T) { T = Mathf.Clamp01(T); return A + (B - A) * T; }

        public static float Angle(Vector2 From, Vector2 To)
        {
            float Denominator = Mathf.Sqrt(From.sqrMagnitude * To.sqrMagnitude);
            return Denominator < 1E-15f ? 0f : Mathf.Acos(Mathf.Clamp(Dot(From, To) / Denominator, -1f, 1f)) * Mathf.Rad2Deg;
        }

        public static Vector2 operator +(Vector2 A, Vector2 B) => new Vector2(A.x + B.x, A.y + B.y);
        public static Vector2 operator -(Vector2 A, Vector2 B) => new Vector2(A.x - B.x, A.y - B.y);
        public static Vector2 operator -(Vector2 A) => new Vector2(-A.x, -A.y);
        public static Vector2 operator *(Vector2 A, float D) => new Vector2(A.x * D, A.y * D);
        public static Vector2 operator *(float D, Vector2 A) => A * D;
        public static Vector2 operator /(Vector2 A, float D) => new Vector2(A.x / D, A.y / D);
        public static bool operator ==(Vector2 A, Vector2 B) => (A - B).sqrMagnitude < 9.99999944E-11f;
        public static bool operator !=(Vector2 A, Vector2 B) => !(A == B);
        public static implicit operator Vector3(Vector2 V) => new Vector3(V.x, V.y, 0);
        public static implicit operator Vector2(Vector3 V) => new Vector2(V.x, V.y);

        public bool Equals(Vector2 Other) => x.Equals(Other.x) && y.Equals(Other.y);
        public override bool Equals(object Other) => Other is Vector2 V && Equals(V);
        public override int GetHashCode() => HashCode.Combine(x, y);
        public override string ToString() => $"({x:F1}, {y:F1})";
    }

    [Serializable]
    public struct Vector3 : IEquatable<Vector3>
    {
        public float x, y, z;

        public Vector3(float X, float Y, float Z = 0f) { x = X; y = Y; z = Z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);

        public float magnitude => Mathf.Sqrt(x * x + y * y + z * z);
        public float sqrMagnitude => x * x + y * y + z * z;
        public Vector3 normalized => magnitude > 1E-05f ? this / magnitude : zero;

        public static Vector3 Scale(Vector3 A, Vector3 B) => new Vector3(A.x * B.x, A.y * B.y, A.z * B.z);
        public static float Distance(Vector3 A, Vector3 B) => (A - B).magnitude;
        public static float Dot(Vector3 A, Vector3 B) => A.x * B.x + A.y * B.y + A.z * B.z;
        public static Vector3 Cross(Vector3 A, Vector3 B) => new Vector3(A.y * B.z - A.z * B.y, A.z * B.x - A.x * B.z, A.x * B.y - A.y * B.x);
        public static Vector3 Lerp(Vector3 A, Vector3 B, float T) { T = Mathf.Clamp01(T); return A + (B - A) * T; }
        public static Vector3 Project(Vector3 V, Vector3 Normal)
        {
            float Square = Dot(Normal, Normal);
            return Square < Mathf.Epsilon ? zero : Normal * (Dot(V, Normal) / Square);
        }
        public static Vector3 ProjectOnPlane(Vector3 V, Vector3 PlaneNormal) => V - Project(V, PlaneNormal);
        public static float Angle(Vector3 From, Vector3 To)
        {
            float Denominator = Mathf.Sqrt(From.sqrMagnitude * To.sqrMagnitude);
            return Denominator < 1E-15f ? 0f : Mathf.Acos(Mathf.Clamp(Dot(From, To) / Denominator, -1f, 1f)) * Mathf.Rad2Deg;
        }

        public static Vector3 operator +(Vector3 A, Vector3 B) => new Vector3(A.x + B.x, A.y + B.y, A.z + B.z);
        public static Vector3 operator -(Vector3 A, Vector3 B) => new Vector3(A.x - B.x, A.y - B.y, A.z - B.z);
        public static Vector3 operator -(Vector3 A) => new Vector3(-A.x, -A.y, -A.z);
        public static Vector3 operator *(Vector3 A, float D) => new Vector3(A.x * D, A.y * D, A.z * D);
        public static Vector3 operator *(float D, Vector3 A) => A * D;
        public static Vector3 operator /(Vector3 A, float D) => new Vector3(A.x / D, A.y / D, A.z / D);
        public static bool operator ==(Vector3 A, Vector3 B) => (A - B).sqrMagnitude < 9.99999944E-11f;
        public static bool operator !=(Vector3 A, Vector3 B) => !(A == B);

        public bool Equals(Vector3 Other) => x.Equals(Other.x) && y.Equals(Other.y) && z.Equals(Other.z);
        public override bool Equals(object Other) => Other is Vector3 V && Equals(V);
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    [Serializable]
    public struct Vector4 : IEquatable<Vector4>
    {
        public float x, y, z, w;

        public Vector4(float X, float Y, float Z, float W) { x = X; y = Y; z = Z; w = W; }

        public bool Equals(Vector4 Other) => x.Equals(Other.x) && y.Equals(Other.y) && z.Equals(Other.z) && w.Equals(Other.w);
        public override bool Equals(object Other) => Other is Vector4 V && Equals(V);
        public override int GetHashCode() => HashCode.Combine(x, y, z, w);
        /// <summary>
        /// This stub compares the four components exactly, unlike Unity, which counts two Vector4
        /// values as equal when the squared length of their difference is below 1E-10.
        /// </summary>
        public static bool operator ==(Vector4 A, Vector4 B) => A.Equals(B);
        public static bool operator !=(Vector4 A, Vector4 B) => !A.Equals(B);
    }

    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float x, y, z, w;

        public Quaternion(float X, float Y, float Z, float W) { x = X; y = Y; z = Z; w = W; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>Rotation by Z, then X, then Y degrees, as in the engine.</summary>
        public static Quaternion Euler(float X, float Y, float Z)
        {
            return AngleAxis(Y, Vector3.up) * AngleAxis(X, Vector3.right) * AngleAxis(Z, Vector3.forward);
        }

        public static Quaternion Euler(Vector3 Angles) => Euler(Angles.x, Angles.y, Angles.z);

        public static Quaternion AngleAxis(float Angle, Vector3 Axis)
        {
            var N = Axis.normalized;
            float Half = Angle * Mathf.Deg2Rad * 0.5f, S = Mathf.Sin(Half);
            return new Quaternion(N.x * S, N.y * S, N.z * S, Mathf.Cos(Half));
        }

        /// <summary>The turn about the axis square to both directions; directions that are opposite turn about any such axis.</summary>
        public static Quaternion FromToRotation(Vector3 From, Vector3 To)
        {
            var Axis = Vector3.Cross(From, To);
            if (Axis.sqrMagnitude < 1E-12f)
                Axis = Vector3.Cross(From, Mathf.Abs(From.x) < 0.9f ? Vector3.right : Vector3.up);
            return AngleAxis(Vector3.Angle(From, To), Axis);
        }

        public static Quaternion Inverse(Quaternion Q) => new Quaternion(-Q.x, -Q.y, -Q.z, Q.w);

        /// <summary>
        /// Up is ignored in this stub: the result holds only the yaw and pitch of Forward with no
        /// roll, as if Up were always Vector3.up, whereas Unity turns the rotation about Forward so
        /// that its up side lies toward Up.
        /// </summary>
        public static Quaternion LookRotation(Vector3 Forward, Vector3 Up)
        {
            var F = Forward.normalized;
            if (F == Vector3.zero)
                return identity;
            float Yaw = Mathf.Atan2(F.x, F.z) * Mathf.Rad2Deg;
            float Pitch = -Mathf.Atan2(F.y, Mathf.Sqrt(F.x * F.x + F.z * F.z)) * Mathf.Rad2Deg;
            return Euler(Pitch, Yaw, 0);
        }

        public static Quaternion LookRotation(Vector3 Forward) => LookRotation(Forward, Vector3.up);

        /// <summary>The angles as the engine reports them: X, Y and Z in [0, 360).</summary>
        public Vector3 eulerAngles
        {
            get
            {
                float SinX = 2f * (w * x - y * z);
                float X = Math.Abs(SinX) >= 1f ? 90f * Math.Sign(SinX) : (float)Math.Asin(SinX) * Mathf.Rad2Deg;
                float Y = Mathf.Atan2(2f * (w * y + x * z), 1f - 2f * (x * x + y * y)) * Mathf.Rad2Deg;
                float Z = Mathf.Atan2(2f * (w * z + x * y), 1f - 2f * (x * x + z * z)) * Mathf.Rad2Deg;
                return new Vector3(Wrap(X), Wrap(Y), Wrap(Z));
            }
        }

        private static float Wrap(float Angle) => (Angle % 360f + 360f) % 360f;

        public static Quaternion operator *(Quaternion A, Quaternion B) => new Quaternion(
            A.w * B.x + A.x * B.w + A.y * B.z - A.z * B.y,
            A.w * B.y + A.y * B.w + A.z * B.x - A.x * B.z,
            A.w * B.z + A.z * B.w + A.x * B.y - A.y * B.x,
            A.w * B.w - A.x * B.x - A.y * B.y - A.z * B.z);

        public static Vector3 operator *(Quaternion Q, Vector3 V)
        {
            var U = new Vector3(Q.x, Q.y, Q.z);
            var T = 2f * Vector3.Cross(U, V);
            return V + Q.w * T + Vector3.Cross(U, T);
        }

        /// <summary>
        /// Equality here is exact per component, unlike Unity, which calls two rotations equal when
        /// their dot product is above 1 minus 1E-06, so rotations that differ only by rounding
        /// compare unequal here.
        /// </summary>
        public static bool operator ==(Quaternion A, Quaternion B) => A.Equals(B);
        public static bool operator !=(Quaternion A, Quaternion B) => !A.Equals(B);
        public bool Equals(Quaternion Other) => x.Equals(Other.x) && y.Equals(Other.y) && z.Equals(Other.z) && w.Equals(Other.w);
        public override bool Equals(object Other) => Other is Quaternion Q && Equals(Q);
        public override int GetHashCode() => HashCode.Combine(x, y, z, w);
    }

    [Serializable]
    public struct Color : IEquatable<Color>
    {
        public float r, g, b, a;

        public Color(float R, float G, float B, float A = 1f) { r = R; g = G; b = B; a = A; }

        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color clear => new Color(0, 0, 0, 0);
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color blue => new Color(0, 0, 1);
        public static Color yellow => new Color(1, 0.921568632f, 0.0156862754f);
        public static Color cyan => new Color(0, 1, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);

        public static Color operator *(Color A, Color B) => new Color(A.r * B.r, A.g * B.g, A.b * B.b, A.a * B.a);
        public static Color operator *(Color A, float D) => new Color(A.r * D, A.g * D, A.b * D, A.a * D);
        /// <summary>
        /// This stub compares colours exactly, unlike Unity, which compares them as Vector4 values
        /// and so allows a difference whose squared length is under 1E-10.
        /// </summary>
        public static bool operator ==(Color A, Color B) => A.Equals(B);
        public static bool operator !=(Color A, Color B) => !A.Equals(B);
        public bool Equals(Color Other) => r.Equals(Other.r) && g.Equals(Other.g) && b.Equals(Other.b) && a.Equals(Other.a);
        public override bool Equals(object Other) => Other is Color C && Equals(C);
        public override int GetHashCode() => HashCode.Combine(r, g, b, a);
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        public float x, y, width, height;

        public Rect(float X, float Y, float Width, float Height) { x = X; y = Y; width = Width; height = Height; }

        public Rect(Vector2 Position, Vector2 Size) : this(Position.x, Position.y, Size.x, Size.y) { }

        public Vector2 position => new Vector2(x, y);
        public Vector2 size => new Vector2(width, height);
        public Vector2 center => new Vector2(x + width / 2f, y + height / 2f);
        /// <summary>
        /// xMin, yMin, xMax and yMax are read-only in this stub; in Unity they can also be set,
        /// which moves that edge while the opposite edge stays put.
        /// </summary>
        public float xMin => x;
        public float yMin => y;
        public float xMax => x + width;
        public float yMax => y + height;
        public Vector2 min => new Vector2(xMin, yMin);
        public Vector2 max => new Vector2(xMax, yMax);

        public bool Contains(Vector2 Point) => Point.x >= xMin && Point.x < xMax && Point.y >= yMin && Point.y < yMax;

        public static bool operator ==(Rect A, Rect B) => A.Equals(B);
        public static bool operator !=(Rect A, Rect B) => !A.Equals(B);
        public bool Equals(Rect Other) => x.Equals(Other.x) && y.Equals(Other.y) && width.Equals(Other.width) && height.Equals(Other.height);
        public override bool Equals(object Other) => Other is Rect R && Equals(R);
        public override int GetHashCode() => HashCode.Combine(x, y, width, height);
    }

    [Serializable]
    public struct Bounds : IEquatable<Bounds>
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 Center, Vector3 Size) { center = Center; extents = Size * 0.5f; }

        public Vector3 size { get => extents * 2f; set => extents = value * 0.5f; }
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public bool Equals(Bounds Other) => center.Equals(Other.center) && extents.Equals(Other.extents);
        public override bool Equals(object Other) => Other is Bounds B && Equals(B);
        public override int GetHashCode() => HashCode.Combine(center, extents);
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float Time, float Value) { time = Time; value = Value; }
    }

    /// <summary>A curve through its keys, evaluated by straight lines between them.</summary>
    [Serializable]
    public class AnimationCurve
    {
        /// <summary>
        /// The keys are an open list here that callers can change in place; in Unity keys is an
        /// array property that returns a copy, so edits take effect only when the array is assigned
        /// back.
        /// </summary>
        public List<Keyframe> keys = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] Keys) => keys.AddRange(Keys);

        /// <summary>
        /// This stub has no key tangents, unlike Unity, which evaluates the curve as a Hermite
        /// spline through each key's in and out tangents, so values between keys match only where
        /// those tangents make the segment straight.
        /// </summary>
        public float Evaluate(float Time)
        {
            if (keys.Count == 0)
                return 0f;
            if (Time <= keys[0].time)
                return keys[0].value;
            for (int Index = 1; Index < keys.Count; Index++)
                if (Time <= keys[Index].time)
                {
                    var A = keys[Index - 1];
                    var B = keys[Index];
                    return Mathf.Lerp(A.value, B.value, (Time - A.time) / (B.time - A.time));
                }
            return keys[keys.Count - 1].value;
        }
    }
}

namespace UnityEngine
{
    /// <summary>A colour in bytes, as the engine's Color32.</summary>
    [Serializable]
    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte R, byte G, byte B, byte A) { r = R; g = G; b = B; a = A; }

        public static implicit operator Color(Color32 C) => new Color(C.r / 255f, C.g / 255f, C.b / 255f, C.a / 255f);
    }
}
