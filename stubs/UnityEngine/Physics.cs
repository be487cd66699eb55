// Plain stand-in of the Unity engine (UnityEngine.dll) for building and running the game's scripts without Unity:
// physics - colliders keep their state, casts hit nothing, an overlap finds the objects in its sphere; a character
// controller moves freely.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}
	public class BoxCollider : Collider { }
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class CharacterController : Collider
	{
		float m_fallSpeed;
		public bool isGrounded { get { return false; } }
		public void Move(Vector3 motion) { transform.position += motion; }
		// velocity per second; y is ignored and gravity applied, with no ground to land on
		public bool SimpleMove(Vector3 speed)
		{
			m_fallSpeed += Physics.gravity.y * Time.deltaTime;
			Move(new Vector3(speed.x, m_fallSpeed, speed.z) * Time.deltaTime);
			return isGrounded;
		}
	}

	public class Rigidbody : Component { }

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		// the enabled colliders of active objects whose position lies in the sphere (objects are points here)
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> hits = new List<Collider>();
			foreach (GameObject go in Scene.Objects())
				if (go.activeInHierarchy && Vector3.Distance(go.transform.position, position) <= radius)
					foreach (Collider c in go.GetComponents<Collider>()) if (c.enabled) hits.Add(c);
			return hits.ToArray();
		}
		public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance) { return new RaycastHit[0]; }
	}
}
