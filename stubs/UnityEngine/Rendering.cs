// Plain stand-in of the Unity engine (UnityEngine.dll) for building and running the game's scripts without Unity:
// rendering, audio, animation and particles - they keep their state and draw or play nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material m_material;
		// the renderer's own copy of its material, made on first use
		public Material material
		{
			get { if (m_material == null) m_material = new Material(); return m_material; }
			set { m_material = value; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Material : Object
	{
		readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetTexture(string propertyName, Texture texture) { m_textures[propertyName] = texture; }
		Texture GetTexture(string propertyName) { Texture t; m_textures.TryGetValue(propertyName, out t); return t; }
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public int cullingMask = -1;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		// the first enabled camera tagged MainCamera
		public static Camera main
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		float pixelWidth { get { return Screen.width * rect.width; } }
		float pixelHeight { get { return Screen.height * rect.height; } }
		float aspect { get { return pixelHeight > 0f ? pixelWidth / pixelHeight : 1f; } }

		// camera-space point at screen position, z along the view
		Vector3 ScreenToView(Vector3 p)
		{
			float nx = (p.x - Screen.width * rect.x) / pixelWidth * 2f - 1f;
			float ny = (p.y - Screen.height * rect.y) / pixelHeight * 2f - 1f;
			if (orthographic) return new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, p.z);
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(nx * h * aspect * p.z, ny * h * p.z, p.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * ScreenToView(position);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float nx, ny;
			if (orthographic) { nx = v.x / (orthographicSize * aspect); ny = v.y / orthographicSize; }
			else
			{
				float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
				float z = v.z != 0f ? v.z : 1e-5f;
				nx = v.x / (h * aspect * z); ny = v.y / (h * z);
			}
			return new Vector3(Screen.width * rect.x + (nx + 1f) * 0.5f * pixelWidth, Screen.height * rect.y + (ny + 1f) * 0.5f * pixelHeight, v.z);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.forward : near - transform.position;
			return new Ray(near, dir);
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public int priority = 128;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Here isPlaying stays true after Play until Stop is called, since no clip is ever played
		/// through to its end. In Unity, isPlaying turns false again once a non-looping clip has
		/// finished.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public float weight;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
	}

	// animations are not played: Play/CrossFade take the clip and stop at once, so isPlaying stays false
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_states = new List<AnimationState>();
		public AnimationClip clip;
		public WrapMode wrapMode;
		public bool isPlaying { get { return false; } }
		internal string m_lastPlayed;

		/// <summary>
		/// A name with no state yet gets a new, clip-less state added here, so this lookup never
		/// returns null, and the new state is then counted by GetClipCount and enumerated. Unity's
		/// indexer returns null for a name it holds no state for.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in m_states)
					if (s.name == name) return s;
				AnimationState n = new AnimationState();
				n.name = name;
				n.wrapMode = wrapMode;
				m_states.Add(n);
				return n;
			}
		}
		public IEnumerator GetEnumerator() { return new List<AnimationState>(m_states).GetEnumerator(); }
		public void AddClip(AnimationClip clip, string newName) { this[newName].clip = clip; }
		public int GetClipCount() { return m_states.Count; }
		public bool IsPlaying(string name) { return false; }
		public bool Play() { return Play(clip != null ? clip.name : null); }
		public bool Play(string animation)
		{
			if (animation == null) return false;
			m_lastPlayed = animation;
			AnimationState s = this[animation];
			s.time = 0f;
			s.enabled = false;
			return true;
		}
		public void PlayQueued(string animation) { Play(animation); }
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void Stop() { }
		public void Stop(string name) { }
		public void Rewind() { foreach (AnimationState s in m_states) s.time = 0f; }
		public void Rewind(string name) { this[name].time = 0f; }
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public float startDelay;
		public float startRotation;
		public float startSize = 1f;
		// emits nothing: a played system is over at once
		public bool isPlaying { get { return false; } }
		public void Play() { }
		public void Stop() { }
		public void Clear() { }
		public bool IsAlive() { return false; }
	}
}
