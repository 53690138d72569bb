// A plain stand-in for the Unity engine, not Unity: game objects and the components that this project's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponentAttribute : Attribute
	{
		public Type type;
		public RequireComponentAttribute(Type type) {this.type = type;}
	}

	public class ExecuteInEditModeAttribute : Attribute
	{
	}

	public class GameObject
	{
		public string name, tag = "Untagged";
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			Engine.scene.Add(this);
			AddComponent<Transform>();
		}

		public Transform transform
		{get {return (Transform)components[0];}}

		public T AddComponent<T>() where T : Component
		{return (T)AddComponent(typeof(T));}

		Component AddComponent(Type type)
		{
			foreach (RequireComponentAttribute required in type.GetCustomAttributes(typeof(RequireComponentAttribute), true))
			{
				if (GetComponent(required.type) == null)
				{AddComponent(required.type);}
			}
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{return (T)(object)GetComponent(typeof(T));}
		public Component GetComponent(Type type)
		{return components.Find(c => type.IsInstanceOfType(c));}
		public Component GetComponent(string type)
		{return components.Find(c => c.GetType().Name == type);}
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{get {return gameObject.transform;}}
		public string tag
		{get {return gameObject.tag;}}

		public T GetComponent<T>()
		{return gameObject.GetComponent<T>();}
		public Component GetComponent(Type type)
		{return gameObject.GetComponent(type);}
		public Component GetComponent(string type)
		{return gameObject.GetComponent(type);}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		/// <summary>
		/// Unity's print goes to Debug.Log; this stub writes to the console.
		/// </summary>
		public static void print(object message)
		{Console.WriteLine(message);}
	}

	public class Transform : Component
	{
		public Vector3 position, eulerAngles;

		// Moves in the object's own space: turned about z, then x, then y, as its eulerAngles say.
		public void Translate(Vector3 translation)
		{
			float r = Mathf.PI / 180, cx = MathF.Cos(eulerAngles.x * r), sx = MathF.Sin(eulerAngles.x * r);
			float cy = MathF.Cos(eulerAngles.y * r), sy = MathF.Sin(eulerAngles.y * r), cz = MathF.Cos(eulerAngles.z * r), sz = MathF.Sin(eulerAngles.z * r);
			Vector3 v = new Vector3(translation.x * cz - translation.y * sz, translation.x * sz + translation.y * cz, translation.z);
			v = new Vector3(v.x, v.y * cx - v.z * sx, v.y * sx + v.z * cx);
			position += new Vector3(v.x * cy + v.z * sy, v.y, v.z * cy - v.x * sy);
		}

		// Turns the object's forward (+z) to the point: yaw about y, pitch about x.
		public void LookAt(Vector3 worldPosition)
		{
			float dx = worldPosition.x - position.x, dy = worldPosition.y - position.y, dz = worldPosition.z - position.z;
			float pitch = -MathF.Atan2(dy, MathF.Sqrt(dx * dx + dz * dz)) * 180 / Mathf.PI, yaw = MathF.Atan2(dx, dz) * 180 / Mathf.PI;
			eulerAngles = new Vector3(Mathf.Repeat(pitch, 360), Mathf.Repeat(yaw, 360), 0);
		}
	}

	public class Camera : Component
	{
		public float orthographicSize = 5;
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;

		/// <summary>
		/// In Unity, reading material gives this renderer its own copy of the shared material; here
		/// it is the shared one itself, so changes made through it reach every holder.
		/// </summary>
		public Material material
		{get {return sharedMaterial;} set {sharedMaterial = value;}}
	}

	public class Material
	{
		public Texture mainTexture;
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();

		public void SetTextureOffset(string name, Vector2 value) {offsets[name] = value;}
		public void SetTextureScale(string name, Vector2 value) {scales[name] = value;}
		public Vector2 GetTextureOffset(string name)
		{return offsets.TryGetValue(name, out Vector2 value) ? value : Vector2.zero;}
		public Vector2 GetTextureScale(string name)
		{return scales.TryGetValue(name, out Vector2 value) ? value : new Vector2(1, 1);}
	}

	public enum TextureWrapMode
	{
		Repeat,
		Clamp
	}

	public class Texture
	{
		public TextureWrapMode wrapMode;
	}

	public static class Shader
	{
		internal static readonly Dictionary<string, Vector3> vectors = new Dictionary<string, Vector3>();
		internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		/// <summary>
		/// Unity's global shader vectors are Vector4; this stub keeps Vector3 values.
		/// </summary>
		public static void SetGlobalVector(string name, Vector3 value) {vectors[name] = value;}
		public static void SetGlobalInt(string name, int value) {ints[name] = value;}
		public static Vector3 GetGlobalVector(string name)
		{return vectors.TryGetValue(name, out Vector3 value) ? value : Vector3.zero;}
		public static int GetGlobalInt(string name)
		{return ints.TryGetValue(name, out int value) ? value : 0;}
	}
}
