// Stands in for the Unity engine: renderers, meshes, materials, textures, sprites and text meshes (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_materials = { new Material() };
		public bool enabled { get; set; } = true;
		/// <summary>
		/// This getter returns the shared material. In Unity, reading renderer.material gives the
		/// renderer its own copy of the material.
		/// </summary>
		public Material material { get { return m_materials.Length > 0 ? m_materials[0] : null; } set { m_materials = new[] { value }; } }
		public Material[] materials { get { return (Material[])m_materials.Clone(); } set { m_materials = (Material[])value.Clone(); } }
		/// <summary>
		/// This is a zero-size box at the object's position. Unity's bounds enclose the rendered
		/// mesh in world space.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones { get; set; } = new Transform[0];
		public Transform rootBone { get; set; }
		public Mesh sharedMesh { get; set; }
		public Bounds localBounds { get; set; }
	}
	public class Mesh : Object { }
	public class TextMesh : Component
	{
		public string text { get; set; }
		public Color color { get; set; } = Color.white;
	}
	public class Font : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
		public Color color { get; set; } = Color.white;
		public void SetFloat(string name, float value) { m_props[name] = value; }
		public void SetColor(string name, Color value) { m_props[name] = value; }
	}
	public class Shader : Object { }
	public class ShaderVariantCollection : Object
	{
		public void WarmUp() { }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	// Keeps the image bytes it was given; the size is read from a PNG header (pixels are not decoded: they stay blank).
	public class Texture2D : Texture
	{
		byte[] m_png = new byte[0];
		Texture2D() : this(8, 8) { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
		internal static Texture2D FromBytes(byte[] b) { var t = new Texture2D(8, 8); t.LoadImage(b); return t; }
		public bool LoadImage(byte[] data)
		{
			// Only PNG data is accepted here. Unity's LoadImage also takes JPG.
			if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			m_png = data;
			return true;
		}
		public byte[] EncodeToPNG() { return m_png; }
		public Color32[] GetPixels32() { return new Color32[width * height]; }
	}
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		/// <summary>
		/// The pivot and pixelsPerUnit arguments are not kept by this stub. Unity's Sprite exposes
		/// both.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return new Sprite { texture = texture, rect = rect }; }
	}
}
