// Stand-in for UnityEngine's components and assets: it draws nothing and plays no sound, but keeps
// the values the scripts set and read. Its only physics moves a body by its velocity and turns it
// by its angular velocity. Cameras are orthographic and look along +z; AudioSource prints what it
// plays.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2f - 1f) * halfWidth, c.y + (p.y / Screen.height * 2f - 1f) * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / halfWidth + 1f) / 2f * Screen.width, ((p.y - c.y) / orthographicSize + 1f) / 2f * Screen.height, p.z - c.z);
		}

		internal bool Sees(Vector3 p)
		{
			Vector3 s = WorldToScreenPoint(p);
			return s.x >= 0f && s.x <= Screen.width && s.y >= 0f && s.y <= Screen.height;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public bool isKinematic;
		/// <summary>The last torque added; nothing integrates it here.</summary>
		public Vector3 torque;

		public void AddRelativeTorque(float x, float y, float z)
		{
			torque = new Vector3(x, y, z);
		}

		/// <summary>One fixed step: a body that is not kinematic moves by its velocity and turns by
		/// its angular velocity (radians per second); no gravity, forces or collisions.</summary>
		internal void Step()
		{
			if (isKinematic)
				return;
			transform.position += velocity * Time.deltaTime;
			transform.rotation = Quaternion.Turn(angularVelocity, Time.deltaTime) * transform.rotation;
		}
	}

	public struct JointMotor
	{
		public float targetVelocity, force;
		public bool freeSpin;
	}

	public class HingeJoint : Component
	{
		public JointMotor motor;
		public bool useMotor;
	}

	/// <summary>A box centred on its transform, sized by its scale in the world.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Renderer : Component
	{
		public Material material;
		internal bool visible;
	}

	public class Material : Object
	{
		public Color color = new Color(1f, 1f, 1f, 1f);
		public Texture mainTexture;
	}

	public class Texture : Object {}

	public class Texture2D : Texture {}

	public class TextMesh : Component
	{
		public string text;
	}

	public class AudioClip : Object
	{
		/// <summary>Seconds; 0 plays until stopped (music that loops).</summary>
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		bool playing;
		float startedAt;

		public bool isPlaying
		{
			get { return playing && (clip == null || clip.length <= 0f || Time.time < startedAt + clip.length); }
		}

		static string Name(AudioClip c) { return c == null ? "none" : c.name; }

		public void Play()
		{
			playing = true;
			startedAt = Time.time;
			Console.WriteLine("[sound] play " + Name(clip));
		}

		public void Stop()
		{
			playing = false;
			Console.WriteLine("[sound] stop " + Name(clip));
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			Console.WriteLine("[sound] " + Name(oneShot));
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class ParticleSystem : Component
	{
		public int maxParticles = 1000;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }
	}

	/// <summary>The legacy particle emitter.</summary>
	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}
}
