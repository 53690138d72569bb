// A plain stand-in for the Unity engine, not Unity: the vectors and maths that this project's scripts call.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public static readonly Vector3 zero = new Vector3(0, 0, 0), up = new Vector3(0, 1, 0), down = new Vector3(0, -1, 0);
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3 normalized
		{
			get
			{
				float length = MathF.Sqrt(x * x + y * y + z * z);
				return length > 0 ? this * (1 / length) : zero;
			}
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);}
		public static Vector3 operator *(Vector3 a, float d)
		{return new Vector3(a.x * d, a.y * d, a.z * d);}
		public static Vector3 Cross(Vector3 a, Vector3 b)
		{return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);}
	}

	public struct Vector2
	{
		public static readonly Vector2 zero = new Vector2(0, 0);
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public float magnitude
		{get {return MathF.Sqrt(x * x + y * y);}}
		public Vector2 normalized
		{get {return magnitude > 0 ? new Vector2(x / magnitude, y / magnitude) : zero;}}
	}

	public static class Mathf
	{
		public const float PI = MathF.PI;

		public static float Sin(float f) {return MathF.Sin(f);}
		public static float Cos(float f) {return MathF.Cos(f);}
		public static float Atan2(float y, float x) {return MathF.Atan2(y, x);}
		public static float Floor(float f) {return MathF.Floor(f);}
		public static float Abs(float f) {return MathF.Abs(f);}
		public static float Repeat(float t, float length)
		{return Math.Clamp(t - MathF.Floor(t / length) * length, 0, length);}

		// A critically damped spring: its exact step over deltaTime, capped at maxSpeed and never past the target.
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			float omega = 2 / MathF.Max(smoothTime, 0.0001f), fade = MathF.Exp(-omega * deltaTime);
			float offset = current - target, pull = currentVelocity + omega * offset;
			float next = target + (offset + pull * deltaTime) * fade;
			currentVelocity = Math.Clamp((currentVelocity - omega * pull * deltaTime) * fade, -maxSpeed, maxSpeed);
			// Unity caps the spring's distance to the target at maxSpeed times smoothTime instead;
			// this stub caps each step at maxSpeed times deltaTime and also clamps the velocity,
			// so capped moves differ from Unity's.
			next = current + Math.Clamp(next - current, -maxSpeed * deltaTime, maxSpeed * deltaTime);
			if ((target - current) * (target - next) <= 0)
			{
				currentVelocity = 0;
				return target;
			}
			return next;
		}

		// The same in degrees, taking the short way round.
		public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			if (MathF.Abs(target - current) > 180)
			{target = current + Repeat(target - current + 180, 360) - 180;}
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, maxSpeed, deltaTime);
		}
	}
}
