// Stand-in for Unity's rendering (UnityEngine): there is no device, so textures are blank,
// renderers and text meshes keep what the code sets, and the orthographic camera converts
// between screen, viewport and world.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine {
	public class Texture : Object {
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class Texture2D : Texture {
		Color[] pixels;
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		// A blank texture of the image's size.
		internal static Texture2D FromFile(string file) {
			return FromBytes(File.ReadAllBytes(file));
		}
		internal static Texture2D FromBytes(byte[] head) {
			bool png = head.Length >= 24 && head[1] == 'P' && head[2] == 'N' && head[3] == 'G';
			return png ? new Texture2D(BigEndian(head, 16), BigEndian(head, 20)) : new Texture2D(1, 1);
		}
		static int BigEndian(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }

		public byte[] EncodeToPNG() {
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--) {
				raw.WriteByte(0);
				for (int x = 0; x < width; x++) {
					var c = pixels[y * width + x];
					foreach (var channel in new[] { c.r, c.g, c.b, c.a }) raw.WriteByte((byte)Mathf.Clamp(Mathf.Round(channel * 255f), 0f, 255f));
				}
			}
			var compressed = new MemoryStream();
			using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true)) raw.WriteTo(zlib);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new MemoryStream();
			WriteBigEndian(header, width);
			WriteBigEndian(header, height);
			header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
			Chunk(png, "IHDR", header.ToArray());
			Chunk(png, "IDAT", compressed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void WriteBigEndian(Stream s, int v) { s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4); }
		static void Chunk(Stream s, string type, byte[] data) {
			WriteBigEndian(s, data.Length);
			var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			s.Write(body, 0, body.Length);
			uint crc = 0xFFFFFFFF;
			foreach (var b in body) {
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			WriteBigEndian(s, (int)~crc);
		}
	}

	public class Sprite : Object {
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) {
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture.name };
		}

		// In local units, around the pivot.
		public Bounds bounds {
			get {
				var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f);
				var center = new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0f);
				return new Bounds(center, size);
			}
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public int sortingOrder;

		// Where the object stands, with the size of what it shows.
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		/// <summary>
		/// Unity sets isVisible from what cameras, scene-view ones included, rendered in the last
		/// frame. Here it is worked out on every read by overlapping the renderer's x–y box with
		/// each active camera's view rectangle, so depth, camera rotation and perspective are
		/// ignored and a change shows at once.
		/// </summary>
		public bool isVisible {
			get {
				if (!enabled || !gameObject.activeInHierarchy) return false;
				var b = bounds;
				return Camera.allCameras.Any(c => c.ViewBounds.Intersects(new Bounds(new Vector3(b.center.x, b.center.y, 0f), new Vector3(b.size.x, b.size.y, 0f))));
			}
		}
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;

		public override Bounds bounds {
			get {
				if (sprite == null) return base.bounds;
				var local = sprite.bounds;
				var scale = transform.lossyScale;
				var size = Vector3.Scale(local.size, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
				return new Bounds(transform.TransformPoint(local.center), size);
			}
		}
	}

	public class MeshRenderer : Renderer {
		public override Bounds bounds {
			get {
				var text = GetComponent<TextMesh>();
				if (text == null) return base.bounds;
				var scale = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(text.text.Length * 0.1f * Mathf.Abs(scale.x), 0.1f * Mathf.Abs(scale.y), 0f));
			}
		}
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
	}

	public class Camera : Behaviour {
		/// <summary>
		/// A camera added in Unity starts with perspective projection. Here it starts orthographic,
		/// and ViewBounds and the conversions below treat it as orthographic whatever this flag
		/// says.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float depth;

		public static Camera main {
			get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera"); }
		}
		public static Camera[] allCameras {
			get {
				return PlayerLoop.scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Camera>())
					.Where(c => c.enabled && !c.destroyed).ToArray();
			}
		}

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		internal Bounds ViewBounds {
			get {
				var p = transform.position;
				return new Bounds(new Vector3(p.x, p.y, 0f), new Vector3(orthographicSize * 2f * aspect, orthographicSize * 2f, 0f));
			}
		}

		public Vector3 WorldToViewportPoint(Vector3 position) {
			var local = position - transform.position;
			return new Vector3(local.x / (orthographicSize * 2f * aspect) + 0.5f, local.y / (orthographicSize * 2f) + 0.5f, local.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position) {
			var v = WorldToViewportPoint(position);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}
	}
}
