// Stands in for the Unity engine's components (UnityEngine). Physics is not simulated: a body moves by its
// velocity and the host sets wheel rpm and raises collisions. Sound is not played: sources keep their state
// and clips are read from silent WAV placeholders. Nothing is drawn: renderers only hold their materials.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse, VelocityChange }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, centerOfMass;
		public float mass = 1;
		public bool isKinematic, useGravity = true;
		public RigidbodyConstraints constraints;
		private Vector3 angularVelocity;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode);
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => angularVelocity += Change(torque, mode);

		Vector3 Change(Vector3 v, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: return v * Time.deltaTime / mass;
				case ForceMode.Impulse: return v / mass;
				default: return v;
			}
		}

		// a body that is neither kinematic nor frozen moves and turns by its velocities
		internal void Move()
		{
			if (isKinematic || constraints != RigidbodyConstraints.None)
				return;
			transform.position += velocity * Time.deltaTime;
			if (angularVelocity.magnitude > 0)
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * Time.deltaTime * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public class Collider : Component
	{
	}

	public class WheelCollider : Collider
	{
		public float motorTorque, brakeTorque, steerAngle, radius = 0.5f, rpm;
		public bool isGrounded;
	}

	// a collision the host raises
	public class Collision
	{
		public Collision(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; }
		public Transform transform => gameObject.transform;
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public static class Physics
	{
		// there is no collider geometry: a ray hits nothing
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			return false;
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public int frequency;
	}

	public class AudioSource : Component
	{
		// the name of every clip started, for the host to read
		public static readonly List<string> started = new List<string>();
		public AudioClip clip;
		public bool loop, isPlaying;
		public float volume = 1, pitch = 1, dopplerLevel = 1;
		private float playedSeconds, since;

		// where the clip is, from the game time it has played
		public int timeSamples
		{
			get
			{
				if (clip == null)
					return 0;
				float seconds = playedSeconds + (isPlaying ? (Time.time - since) * pitch : 0);
				if (loop && clip.length > 0)
					seconds %= clip.length;
				return (int)(Math.Min(seconds, clip.length) * clip.frequency);
			}
		}

		public void Play()
		{
			if (!isPlaying)
				since = Time.time;
			isPlaying = true;
			started.Add(clip?.name);
		}

		public void Pause()
		{
			playedSeconds = timeSamples / (float)Math.Max(clip?.frequency ?? 1, 1);
			isPlaying = false;
		}

		public void Stop()
		{
			playedSeconds = 0;
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip oneShot, float volumeScale) => started.Add(oneShot?.name);
	}

	public static class Resources
	{
		// reads Resources/<path>.wav beside the program: length and frequency from its header
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
			if (!File.Exists(file))
				return null;
			byte[] wav = File.ReadAllBytes(file);
			int rate = BitConverter.ToInt32(wav, 24), bytesPerSecond = BitConverter.ToInt32(wav, 28);
			return new AudioClip { name = Path.GetFileName(path), frequency = rate, length = (wav.Length - 44) / (float)bytesPerSecond };
		}
	}

	public class Camera : Component
	{
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
		public static Camera mainCamera => main;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public void SetColor(string propertyName, Color color) => colors[propertyName] = color;
	}

	public class Renderer : Component
	{
		public Material[] materials = { new Material() };

		public Material material { get => materials[0]; set => materials[0] = value; }
		public Material sharedMaterial { get => materials[0]; set => materials[0] = value; }
	}

	public class ParticleSystem : Component
	{
		public float duration = 5;
	}
}
