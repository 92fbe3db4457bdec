// Stand-in for the Unity engine, not the engine: 2D physics with axis-aligned boxes, rays, layers
// and trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		internal virtual Vector3 center { get { return transform.position; } }
		internal virtual Vector3 extents { get { return Vector3.zero; } }

		/// <summary>True when this box, moved by shift, overlaps the other by more than a hair.</summary>
		internal bool Overlaps(Collider2D other, Vector3 shift)
		{
			Vector3 gap = center + shift - other.center;
			return Mathf.Abs(gap.x) < extents.x + other.extents.x - 0.001f && Mathf.Abs(gap.y) < extents.y + other.extents.y - 0.001f;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;
		internal override Vector3 center { get { return transform.position + offset; } }
		/// <summary>
		/// Half the size, with no transform scale or rotation applied, unlike Unity, where a
		/// BoxCollider2D's box scales and turns with its transform.
		/// </summary>
		internal override Vector3 extents { get { return (Vector3)size / 2; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
	}

	public struct Ray2D
	{
		public Vector2 origin;
		public Vector2 direction;
	}

	public struct LayerMask
	{
		private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Wall", "Player1", "Player2", "ObstaclesBarrier" };

		public static int GetMask(params string[] layerNames)
		{
			// A name not in the list gives index -1, and 1 << -1 sets bit 31 here, unlike Unity,
			// which skips unknown names.
			return layerNames.Aggregate(0, (mask, n) => mask | 1 << Array.IndexOf(names, n));
		}
	}

	public static class Physics2D
	{
		private static readonly bool[,] ignored = new bool[32, 32];
		private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return ignored[layer1, layer2];
		}

		/// <summary>The nearest enabled collider on a layer of the mask within distance along direction.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D hit = new RaycastHit2D();
			Vector3 o = origin;
			Vector3 d = ((Vector3)direction).normalized;
			foreach (Collider2D c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0)) {
				float enter = 0;
				float exit = distance;
				for (int i = 0; i < 2; i++) {
					if (d[i] != 0) {
						float low = (c.center[i] - c.extents[i] - o[i]) / d[i];
						float high = (c.center[i] + c.extents[i] - o[i]) / d[i];
						enter = Mathf.Max(enter, Mathf.Min(low, high));
						exit = Mathf.Min(exit, Mathf.Max(low, high));
					} else if (Mathf.Abs(o[i] - c.center[i]) > c.extents[i]) {
						exit = -1;
					}
				}
				if (enter <= exit) {
					distance = enter;
					hit.collider = c;
					hit.point = o + d * enter;
				}
			}
			return hit;
		}

		/// <summary>Enabled colliders of active objects, on a layer that collides with the given one.</summary>
		internal static IEnumerable<Collider2D> Colliders(int layer = -1)
		{
			return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && (layer < 0 || !ignored[layer, c.gameObject.layer]));
		}

		/// <summary>Sends OnTriggerEnter2D and OnTriggerExit2D when a controller's collider starts or stops overlapping a trigger.</summary>
		internal static void Triggers()
		{
			HashSet<(Collider2D, Collider2D)> current = new HashSet<(Collider2D, Collider2D)>();
			// Only a CharacterController2D's own collider is tested against triggers, unlike
			// Unity, which reports trigger contacts for any pair that has a Rigidbody2D.
			foreach (CharacterController2D controller in Object.FindObjectsOfType<CharacterController2D>()) {
				Collider2D own = controller.GetComponent<Collider2D>();
				if (own != null && own.enabled) {
					current.UnionWith(Colliders(own.gameObject.layer).Where(c => c.isTrigger && c.gameObject != own.gameObject && own.Overlaps(c, Vector3.zero)).Select(c => (own, c)));
				}
			}
			foreach ((Collider2D a, Collider2D b) in current.Except(contacts).ToList()) {
				Engine.SendAll(a.gameObject, "OnTriggerEnter2D", b);
				Engine.SendAll(b.gameObject, "OnTriggerEnter2D", a);
			}
			foreach ((Collider2D a, Collider2D b) in contacts.Except(current).ToList()) {
				Engine.SendAll(a.gameObject, "OnTriggerExit2D", b);
				Engine.SendAll(b.gameObject, "OnTriggerExit2D", a);
			}
			contacts = current;
		}

		internal static void Reset()
		{
			Array.Clear(ignored);
			contacts.Clear();
		}
	}
}
