// Stand-in for UnityEngine's built-in components and assets: Collider, BoxCollider, Renderer, SpriteRenderer, Material,
// Texture, Texture2D, ParticleSystem, AudioSource, AudioClip, Camera, Canvas, TextMesh (plain state holders).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal bool isEnabled = true;

		// A collider that is switched on again can trigger again.
		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}
	}

	// A box in the object's local space (scaled by its world scale, placed at its world position).
	public sealed class BoxCollider : Collider
	{
		Vector3 boxCenter = Vector3.zero;
		Vector3 boxSize = Vector3.one;

		public Vector3 center
		{
			get { return boxCenter; }
			set { boxCenter = value; }
		}

		public Vector3 size
		{
			get { return boxSize; }
			set { boxSize = value; }
		}
	}

	public class Renderer : Component
	{
		bool isEnabled = true;
		Material ownMaterial;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		// This renderer's own material, created on first use.
		public Material material
		{
			get
			{
				if ((object)ownMaterial == null)
				{
					ownMaterial = new Material();
				}
				return ownMaterial;
			}
			set { ownMaterial = value; }
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		Color spriteColor = Color.white;

		public Color color
		{
			get { return spriteColor; }
			set { spriteColor = value; }
		}
	}

	public class Material : Object
	{
		Color materialColor = Color.white;
		Texture texture;

		public Color color
		{
			get { return materialColor; }
			set { materialColor = value; }
		}

		public Texture mainTexture
		{
			get { return texture; }
			set { texture = value; }
		}
	}

	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4
	}

	public class Texture : Object
	{
		internal int texWidth;
		internal int texHeight;

		public int width
		{
			get { return texWidth; }
		}

		public int height
		{
			get { return texHeight; }
		}
	}

	// No pixels are kept.
	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			texWidth = width;
			texHeight = height;
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void Apply()
		{
		}
	}

	// Alive for main.duration seconds after Play (duration 1 unless set).
	public sealed class ParticleSystem : Component
	{
		float systemDuration = 1f;
		[NonSerialized]
		bool playing;
		[NonSerialized]
		double playedAt;

		public struct MainModule
		{
			readonly ParticleSystem system;

			internal MainModule(ParticleSystem system)
			{
				this.system = system;
			}

			public float duration
			{
				get { return system.systemDuration; }
				set { system.systemDuration = value; }
			}
		}

		public MainModule main
		{
			get { return new MainModule(this); }
		}

		public void Play()
		{
			playing = true;
			playedAt = Runtime.now;
		}

		public void Stop()
		{
			playing = false;
		}

		public bool isPlaying
		{
			get { return playing && Runtime.now < playedAt + systemDuration - Runtime.Epsilon; }
		}

		public bool IsAlive()
		{
			return isPlaying;
		}
	}

	// A named sound (no data).
	public class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	// Plays nothing; remembers the names of the clips it played, in order. A clip played with Play() plays until Stop().
	public sealed class AudioSource : Behaviour
	{
		AudioClip sourceClip;
		float sourceVolume = 1f;
		[NonSerialized]
		bool playing;
		[NonSerialized]
		public readonly List<string> played = new List<string>();

		public AudioClip clip
		{
			get { return sourceClip; }
			set { sourceClip = value; }
		}

		public float volume
		{
			get { return sourceVolume; }
			set { sourceVolume = Mathf.Clamp01(value); }
		}

		public bool isPlaying
		{
			get { return playing; }
		}

		public void Play()
		{
			if ((object)sourceClip == null)
			{
				return;
			}
			playing = true;
			played.Add(sourceClip.name);
		}

		public void Stop()
		{
			playing = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if ((object)clip != null)
			{
				played.Add(clip.name);
			}
		}
	}

	public sealed class Camera : Behaviour
	{
		float fov = 60f;

		public float fieldOfView
		{
			get { return fov; }
			set { fov = value; }
		}

		// The first enabled camera on an active object of the loaded scenes.
		public static Camera main
		{
			get
			{
				List<Object> cameras = Runtime.FindObjects(typeof(Camera), false);
				for (int i = 0; i < cameras.Count; i++)
				{
					Camera c = (Camera)cameras[i];
					if (c.isEnabled)
					{
						return c;
					}
				}
				return null;
			}
		}
	}

	public sealed class Canvas : Behaviour
	{
	}

	public sealed class TextMesh : Component
	{
	}
}
