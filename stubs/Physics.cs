// Stand-in for Unity's physics, camera and audio (UnityEngine): colliders are boxes around their object's position, the ground is y = 0.
using System;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine {
	public class Rigidbody : Component {
		public float mass = 1;
		public Vector3 velocity;
		public void AddForce(Vector3 force) { velocity = velocity + force * (0.02f / mass); }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
	}

	public class Collider : Component {
		public bool isTrigger;
		public Vector3 size = new(1, 1, 1);
	}

	public class Collision { }

	public struct RaycastHit { public float distance; }

	public struct LayerMask {
		public int value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}

	public static class Physics {
		internal static HashSet<(Collider, Collider)> touching = new();

		internal static void Step() {
			float dt = Time.deltaTime;
			// Bodies only fall to y = 0; colliders never push them apart, unlike Unity, where
			// solid colliders block each other.
			foreach (var body in Engine.Live<Rigidbody>()) {
				var v = body.velocity + new Vector3(0, -9.81f * dt, 0);
				var p = body.transform.position + v * dt;
				if (p.y < 0) { p.y = 0; v.y = 0; }
				body.velocity = v;
				body.transform.position = p;
			}
			var all = Engine.Live<Collider>();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++) {
					Collider a = all[i], b = all[j];
					// Boxes stay axis-aligned, ignoring rotation and scale, whereas Unity's box
					// colliders turn and scale with their objects.
					N.Vector3 gap = N.Vector3.Abs(a.transform.position - b.transform.position), reach = ((N.Vector3)a.size + (N.Vector3)b.size) / 2;
					if (gap.X >= reach.X || gap.Y >= reach.Y || gap.Z >= reach.Z) continue;
					now.Add((a, b));
					bool enter = !touching.Contains((a, b));
					if (a.isTrigger) Touch(a, b, enter);
					if (b.isTrigger) Touch(b, a, enter);
					if (enter && !a.isTrigger && !b.isTrigger && (a.GetComponent<Rigidbody>() || b.GetComponent<Rigidbody>())) {
						Send(a.gameObject, "OnCollisionEnter", new Collision());
						Send(b.gameObject, "OnCollisionEnter", new Collision());
					}
				}
			touching = now;
		}

		static void Touch(Collider trigger, Collider other, bool enter) {
			if (enter) Send(trigger.gameObject, "OnTriggerEnter", other);
			Send(trigger.gameObject, "OnTriggerStay", other);
		}

		static void Send(GameObject target, string method, object arg) {
			foreach (var script in target.components.OfType<MonoBehaviour>().ToArray()) script.Send(method, arg);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			N.Vector3 o = origin, d = N.Vector3.Normalize(direction);
			foreach (var c in Engine.Live<Collider>()) {
				// Triggers are always skipped, while Unity by default lets raycasts hit them.
				if (c.isTrigger || (layerMask & 1 << c.gameObject.layer) == 0) continue;
				N.Vector3 low = (N.Vector3)c.transform.position - (N.Vector3)c.size / 2;
				N.Vector3 t1 = (low - o) / d, t2 = (low + (N.Vector3)c.size - o) / d, enter = N.Vector3.Min(t1, t2), exit = N.Vector3.Max(t1, t2);
				float near = Math.Max(Math.Max(0, enter.X), Math.Max(enter.Y, enter.Z)), far = Math.Min(Math.Min(maxDistance, exit.X), Math.Min(exit.Y, exit.Z));
				if (near <= far && near < hitInfo.distance) hitInfo.distance = near;
			}
			return hitInfo.distance <= maxDistance;
		}
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound " + clip.name); }
	}
}
