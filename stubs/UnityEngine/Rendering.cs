// Stand-in for Unity's rendering, GUI, audio and animation classes: not the real UnityEngine.
// Nothing is drawn or heard; each keeps the state the host reads (materials, draws logged on
// Engine, what a speaker plays, an animator's parameters).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public sealed class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public sealed class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		internal Renderer owner;

		public Shader shader;
		public Color color = Color.white;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader == null ? "Material" : shader.name;
		}

		public Material(Material source)
		{
			shader = source.shader;
			color = source.color;
			name = source.name;
			floats = new Dictionary<string, float>(source.floats);
		}

		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }

		public float GetFloat(string propertyName)
		{
			float value;
			return floats.TryGetValue(propertyName, out value) ? value : 0f;
		}
	}

	public sealed class Mesh : Object { }

	public class Renderer : Component
	{
		Material current;

		public bool enabled = true;

		/// <summary>This renderer's own material: the first read copies a shared one, as in Unity.</summary>
		public Material material
		{
			get
			{
				if (current == null)
					current = new Material(Shader.Find("Diffuse"));
				if (current.owner != this)
				{
					current = new Material(current);
					current.owner = this;
				}
				return current;
			}
			set { current = value; }
		}

		/// <summary>A box at the object's position, sized by its scale.</summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public sealed class MeshRenderer : Renderer { }

	public sealed class SpriteRenderer : Renderer { }

	public sealed class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh;
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}

	public sealed class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public sealed class Light : Behaviour { }

	public sealed class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public void Play() { }
		public void Stop() { }
	}

	public sealed class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public sealed class GUIText : Behaviour
	{
		public string text = string.Empty;
		public Vector2 pixelOffset;
	}

	/// <summary>Immediate-mode GUI: each DrawTexture of the frame is logged in Engine.Draws.</summary>
	public static class GUI
	{
		public static Color color = Color.white;

		public static void DrawTexture(Rect position, Texture image)
		{
			Engine.Draws.Add(new GUIDraw { rect = position, texture = image, color = color });
		}
	}

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = lengthSamples / (float)frequency };
		}
	}

	public sealed class AudioSource : Behaviour
	{
		bool playing;
		float startedAt;

		public AudioClip clip;
		public float volume = 1f;

		/// <summary>True from Play until the clip's length has passed, or Stop.</summary>
		public bool isPlaying { get { return playing && clip != null && Time.realtimeSinceStartup - startedAt < clip.length; } }

		public void Play()
		{
			playing = true;
			startedAt = Time.realtimeSinceStartup;
		}

		public void Stop() { playing = false; }
	}

	public sealed class Avatar : Object { }

	public sealed class AnimationEvent { }

	/// <summary>Keeps its parameters; it plays no clips, so the host sends animation events itself.</summary>
	public sealed class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public Avatar avatar;

		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) ? (int)v : 0; }
	}
}
