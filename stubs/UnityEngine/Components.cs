// Stand-in for the Unity engine: the built-in components and assets that the scripts use, as
// plain data. Rigidbody changes its velocities when pushed; nothing moves by itself.
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1, maxAngularVelocity = 7;
		public bool freezeRotation, isKinematic;
		public RigidbodyConstraints constraints;
		public RigidbodyInterpolation interpolation;
		public CollisionDetectionMode collisionDetectionMode;

		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

		/// <summary>
		/// Impulse and Acceleration are handled here like Force, scaled by fixedDeltaTime over
		/// mass; in Unity an impulse divides by mass only and acceleration ignores mass.
		/// </summary>
		Vector3 Change(Vector3 v, ForceMode mode) => isKinematic ? Vector3.zero : mode == ForceMode.VelocityChange ? v : v * (Time.fixedDeltaTime / mass);

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode);
		/// <summary>
		/// The position is ignored here, so no torque results, unlike Unity.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) => AddForce(force, mode);

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			if (!freezeRotation)
			{
				angularVelocity += Change(torque, mode);
				float m = angularVelocity.magnitude;
				angularVelocity = m > maxAngularVelocity ? angularVelocity * (maxAngularVelocity / m) : angularVelocity;
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size;
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
	}

	public class ConfigurableJoint : Joint { }
	public class CharacterJoint : Joint { }

	public class AudioSource : Behaviour
	{
		public float volume = 1, pitch = 1;
		public AudioClip lastOneShot;
		public int oneShots;

		public void PlayOneShot(AudioClip clip)
		{
			lastOneShot = clip;
			oneShots++;
		}
	}

	public class AudioClip : Object { }
	public class Texture : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class ParticleSystem : Component
	{
		internal float _Rate;
		public EmissionModule emission => new EmissionModule { _System = this };

		public struct EmissionModule
		{
			internal ParticleSystem _System;
			public float rate { get => _System._Rate; set => _System._Rate = value; }
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c);
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1;
	}

	public class CanvasRenderer
	{
		internal float _Alpha = 1;
		public void SetAlpha(float alpha) => _Alpha = alpha;
	}
}
