// Stand-in for the Unity engine's rendering, audio and physics components (not available here):
// nothing is drawn, heard or simulated; each class only keeps the state the game sets and reads.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public enum TextureFormat { Alpha8, ARGB4444, RGB24, RGBA32, ARGB32 }
	public enum CubemapFace { PositiveX, NegativeX, PositiveY, NegativeY, PositiveZ, NegativeZ }

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public int width, height, depth;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		public void Release() { }
	}

	public class Texture2D : Texture
	{
		readonly Color[] m_pixels;
		/// <summary>
		/// Format and mipmap are ignored; width and height only size the pixel array.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { m_pixels = new Color[width * height]; }
		// Nothing is rendered, so the screen reads back as black.
		public void ReadPixels(Rect source, int destX, int destY) { }
		public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }
	}

	public class Cubemap : Texture
	{
		readonly Dictionary<CubemapFace, Color[]> m_faces = new Dictionary<CubemapFace, Color[]>();
		public void SetPixels(Color[] colors, CubemapFace face) { m_faces[face] = colors; }
		public void Apply() { }
	}

	public class Material : Object
	{
		Dictionary<string, object> m_props = new Dictionary<string, object>();
		public void SetColor(string name, Color color) { m_props[name] = color; }
		public void SetFloat(string name, float value) { m_props[name] = value; }
		public void SetTexture(string name, Texture texture) { m_props[name] = texture; }
		internal override Object CloneObject() { var m = (Material)base.CloneObject(); m.m_props = new Dictionary<string, object>(m_props); return m; }
	}

	public class Camera : Behaviour
	{
		public RenderTexture targetTexture { get; set; }
		public float fieldOfView = 60f;
		public bool RenderToCubemap(Cubemap cubemap) { return true; }
	}

	public class Renderer : Component
	{
		Material m_material;
		public bool enabled = true;
		public Material material { get { return m_material ?? (m_material = new Material { name = name }); } set { m_material = value; } }
		/// <summary>
		/// Returns the same instance as material, unlike Unity, where material gives the renderer
		/// its own copy and sharedMaterial the original.
		/// </summary>
		public Material sharedMaterial { get { return material; } }
	}
	public class MeshRenderer : Renderer { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1, volume = 1;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { public Vector3 size = Vector3.one; }
}
