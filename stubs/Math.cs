// Stand-in for Unity's math types (UnityEngine): left-handed, y up, z forward, angles in degrees.
using System;
using N = System.Numerics;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
		public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a, b);
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDelta) {
			float left = Distance(current, target);
			return left <= maxDelta ? target : current + (target - current) * (maxDelta / left);
		}
		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Quaternion {
		internal N.Quaternion q;
		internal Quaternion(N.Quaternion q) { this.q = q; }
		static float Rad(float degrees) => degrees * MathF.PI / 180;
		static float Deg(float radians) => (radians * 180 / MathF.PI % 360 + 360) % 360;
		// Rotates about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(Rad(y), Rad(x), Rad(z)));
		public Vector3 eulerAngles {
			get {
				Vector3 f = this * Vector3.forward, r = this * new Vector3(1, 0, 0), u = this * Vector3.up;
				return new Vector3(Deg(MathF.Asin(Math.Clamp(-f.y, -1, 1))), Deg(MathF.Atan2(f.x, f.z)), Deg(MathF.Atan2(r.y, u.y)));
			}
		}
		public static Vector3 operator *(Quaternion rotation, Vector3 v) => N.Vector3.Transform(v, rotation.q);
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Lerp(a.q, b.q, Math.Clamp(t, 0, 1)));
		public static Quaternion LookRotation(Vector3 forward) =>
			Euler(Deg(MathF.Atan2(-forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z))), Deg(MathF.Atan2(forward.x, forward.z)), 0);
	}

	public static class Mathf {
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		public static float MoveTowards(float current, float target, float maxDelta) =>
			Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
		// A critically damped spring, along the shorter way round.
		public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime) {
			target = current + ((target - current) % 360 + 540) % 360 - 180;
			float omega = 2 / smoothTime, x = omega * Time.deltaTime;
			float decay = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target, temp = (currentVelocity + omega * change) * Time.deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * decay;
			return target + (change + temp) * decay;
		}
	}

	/// <summary>
	/// Has no alpha component, unlike Unity's Color.
	/// </summary>
	public record struct Color(float r, float g, float b) {
		public static Color green => new Color(0, 1, 0);
		public static Color red => new Color(1, 0, 0);
		public static Color white => new Color(1, 1, 1);
	}
}
