// A plain stand-in for the Unity engine, not Unity: the colliders and casts that this project's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
	}

	// An axis-aligned box round transform.position + center; rotation is not applied.
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = new Vector3(1, 1, 1);

		// The low (side -1) or high (side 1) corner, the box grown by grow on every side.
		internal float[] Corner(float side, float grow)
		{
			Vector3 c = transform.position + center;
			return new[] {c.x + side * (size.x / 2 + grow), c.y + side * (size.y / 2 + grow), c.z + side * (size.z / 2 + grow)};
		}
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f, height = 2;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point, normal;
	}

	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
		{return SphereCastAll(origin, 0, direction, maxDistance);}

		// One hit for each box that the sphere's centre enters, the box grown by the radius, within maxDistance; nearest first.
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			direction = direction.normalized;
			float[] from = {origin.x, origin.y, origin.z}, way = {direction.x, direction.y, direction.z};
			foreach (BoxCollider box in Engine.All<BoxCollider>())
			{
				float[] low = box.Corner(-1, radius), high = box.Corner(1, radius);
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				int face = 0;
				for (int i = 0; i < 3; i++)
				{
					if (way[i] == 0)
					{
						if (from[i] < low[i] || from[i] > high[i])
						{exit = float.NegativeInfinity;}
						continue;
					}
					float near = ((way[i] > 0 ? low[i] : high[i]) - from[i]) / way[i], far = ((way[i] > 0 ? high[i] : low[i]) - from[i]) / way[i];
					if (near > enter)
					{
						enter = near;
						face = i;
					}
					exit = Math.Min(exit, far);
				}
				if (enter < 0 || enter > exit || enter > maxDistance)
				{continue;}
				float[] normal = new float[3];
				normal[face] = -Math.Sign(way[face]);
				Vector3 centre = origin + direction * enter;
				low = box.Corner(-1, 0);
				high = box.Corner(1, 0);
				hits.Add(new RaycastHit {collider = box, distance = enter, normal = new Vector3(normal[0], normal[1], normal[2]),
					point = new Vector3(Math.Clamp(centre.x, low[0], high[0]), Math.Clamp(centre.y, low[1], high[1]), Math.Clamp(centre.z, low[2], high[2]))});
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
	}
}
