// Stand-in for the Unity engine: the value types and static services that the scripts in src/
// call, with only those members.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float SqrMagnitude() => x * x + y * y;

        // A vector too short to have a direction becomes zero.
        public void Normalize()
        {
            float magnitude = MathF.Sqrt(SqrMagnitude());
            this = magnitude > 1e-5f ? new Vector2(x / magnitude, y / magnitude) : default;
        }

        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    }

#pragma warning disable CS0660, CS0661 // == compares within a tolerance, as the engine's does
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            if (distance <= maxDistanceDelta)
                return target;
            float k = maxDistanceDelta / distance;
            return new Vector3(current.x + (target.x - current.x) * k, current.y + (target.y - current.y) * k, current.z + (target.z - current.z) * k);
        }

        public static float Distance(Vector3 a, Vector3 b) =>
            MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

        public static bool operator ==(Vector3 a, Vector3 b) => Distance(a, b) < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        // v moved by the step from one point to another.
        internal static Vector3 Shift(Vector3 v, Vector3 from, Vector3 to) =>
            new Vector3(v.x + to.x - from.x, v.y + to.y - from.y, v.z + to.z - from.z);
    }

    public struct Quaternion { }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);

        // The upper bound first, then the lower, as the scripts clamp their own levels; no throw when
        // the bounds cross.
        public static int Clamp(int value, int min, int max) => Math.Max(min, Math.Min(value, max));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static int targetFrameRate;
    }

    // Fed by the host (Host.Frame) for one frame at a time.
    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static string pressed;

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        public static bool GetButtonDown(string buttonName) => buttonName == pressed;
    }
}
