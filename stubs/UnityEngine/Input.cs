// A plain stand-in for the Unity engine, not Unity: the input, time, screen and GUI that this project's scripts call.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public int fingerId;
	}

	public static class Input
	{
		static HashSet<string> held = new HashSet<string>(), heldBefore = new HashSet<string>();
		static Touch[] touches = new Touch[0];

		// The host's part: what is held and touched in the next frame.
		internal static void Next(string[] buttons, Touch[] frameTouches)
		{
			heldBefore = held;
			held = new HashSet<string>(buttons);
			touches = frameTouches;
		}

		public static int touchCount
		{get {return touches.Length;}}

		public static bool GetButton(string buttonName)
		{return held.Contains(buttonName);}
		public static bool GetButtonDown(string buttonName)
		{return held.Contains(buttonName) && !heldBefore.Contains(buttonName);}
		public static Touch GetTouch(int index)
		{return touches[index];}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Unity's Screen.width and height are read-only; this stub lets the host set them.
		/// </summary>
		public static int width { get; set; }
		public static int height { get; set; }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class GUI
	{
		// There is no renderer: the label's text is kept for the host to show.
		public static void Label(Rect position, string text)
		{Engine.Labels.Add(text);}
	}
}
