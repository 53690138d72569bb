// A plain stand-in for the Unity engine, not Unity: the host's part, the scene and its frame loop.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		static HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();

		// The texts of the labels drawn in the last frame.
		public static readonly List<string> Labels = new List<string>();

		public static void Reset()
		{
			scene.Clear();
			overlapping.Clear();
			Labels.Clear();
			Shader.vectors.Clear();
			Shader.ints.Clear();
			Input.Next(new string[0], new Touch[0]);
			Input.Next(new string[0], new Touch[0]); // twice: nothing held now, nor in the frame before
			Time.time = Time.deltaTime = 0;
		}

		// One frame: Start where not yet started, Update, OnTriggerEnter for each trigger a character has newly entered, then OnGUI.
		public static void Frame(float deltaTime, string[] buttons, params Touch[] touches)
		{
			Input.Next(buttons, touches);
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<MonoBehaviour> behaviours = All<MonoBehaviour>();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
			{
				behaviour.started = true;
				Send(behaviour, "Start");
			}
			behaviours.ForEach(b => Send(b, "Update"));
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<BoxCollider> triggers = All<BoxCollider>().FindAll(b => b.isTrigger);
			foreach (CharacterController character in All<CharacterController>())
			{
				Vector3 p = character.transform.position;
				float[] low = {p.x - character.radius, p.y - character.height / 2, p.z - character.radius};
				float[] high = {p.x + character.radius, p.y + character.height / 2, p.z + character.radius};
				foreach (BoxCollider box in triggers)
				{
					float[] boxLow = box.Corner(-1, 0), boxHigh = box.Corner(1, 0);
					// Only the character's scripts get OnTriggerEnter here; Unity also sends it to
					// the trigger's scripts.
					if (Enumerable.Range(0, 3).All(i => low[i] < boxHigh[i] && high[i] > boxLow[i]) && now.Add((character, box)) && !overlapping.Contains((character, box)))
					{character.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => Send(b, "OnTriggerEnter", box));}
				}
			}
			overlapping = now;
			Labels.Clear();
			behaviours.ForEach(b => Send(b, "OnGUI"));
		}

		internal static List<T> All<T>()
		{return scene.SelectMany(g => g.components).OfType<T>().ToList();}

		// The scripts' message methods may be private, as Unity allows.
		static void Send(MonoBehaviour behaviour, string message, params object[] arguments)
		{behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);}
	}
}
