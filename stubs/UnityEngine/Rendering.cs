// Plain stand-in for the Unity engine: renderers, particles, camera, GUI elements, text meshes and audio (nothing is drawn or heard; state is kept).
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material _material;
		[NonSerialized] bool instanced;
		[NonSerialized] internal bool visible;

		/// <summary>This renderer's own copy of its material, made on first use as Unity does.</summary>
		public Material material
		{
			get
			{
				if (!instanced) { _material = _material != null ? new Material(_material) : new Material("Default"); instanced = true; }
				return _material;
			}
			set { _material = value; instanced = true; }
		}
		/// <summary>A unit cube under the renderer's transform.</summary>
		public Bounds bounds
		{
			// The cube is used whatever mesh the object has, unlike Unity, whose bounds are the
			// world-space box around the mesh actually rendered.
			get
			{
				Transform t = transform;
				Bounds b = new Bounds(t.TransformPoint(new Vector3(-0.5f, -0.5f, -0.5f)), Vector3.zero);
				for (int i = 1; i < 8; i++) b.Encapsulate(t.TransformPoint(new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f)));
				return b;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Returns sharedMesh itself, creating one when it is null, unlike Unity, which hands back
		/// the renderer's own copy of the shared mesh.
		/// </summary>
		public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
	}

	public class ParticleEmitter : Behaviour
	{
		public bool emit = true;
		public float minSize = 0.1f, maxSize = 0.1f, minEnergy = 3f, maxEnergy = 3f, minEmission = 50f, maxEmission = 50f;
		/// <summary>
		/// Empty here, unlike Unity, which removes all particles the emitter currently has.
		/// </summary>
		public void ClearParticles() { }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (!go.destroyed && go.isActive && go.tag == "MainCamera")
						foreach (Component c in go.components)
							if (c is Camera cam && cam.enabled && !cam.destroyed) return cam;
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }
		/// <summary>Nothing renders, so no camera is ever rendering.</summary>
		public static Camera current { get { return null; } }
		/// <summary>
		/// Private and always screen width over screen height here, while Unity's Camera.aspect is
		/// public and can be set.
		/// </summary>
		float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>Perspective projection: x, y in pixels from the bottom left, z the depth in world units.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = ViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		Vector3 ViewportPoint(Vector3 position)
		{
			Vector3 d = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float f = 1f / (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			float z = Math.Abs(d.z) < 1e-6f ? 1e-6f : d.z;
			return new Vector3((d.x * f / aspect / z + 1f) * 0.5f, (d.y * f / z + 1f) * 0.5f, d.z);
		}

		internal bool Sees(Bounds b)
		{
			for (int i = 0; i < 9; i++)
			{
				Vector3 p = i == 8 ? b.center : new Vector3((i & 1) == 0 ? b.min.x : b.max.x, (i & 2) == 0 ? b.min.y : b.max.y, (i & 4) == 0 ? b.min.z : b.max.z);
				Vector3 v = ViewportPoint(p);
				if (v.z >= nearClipPlane && v.z <= farClipPlane && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f) return true;
			}
			return false;
		}
	}

	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
	public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

	/// <summary>Sits at its transform's position in viewport units (0..1 from the bottom left).</summary>
	public class GUIElement : Behaviour
	{
		public bool HitTest(Vector3 screenPosition) { return HitTest(screenPosition, null); }
		/// <summary>
		/// The camera argument is ignored here, unlike Unity, which hit-tests against that camera's
		/// view.
		/// </summary>
		public bool HitTest(Vector3 screenPosition, Camera camera) { return ScreenRect().Contains(screenPosition); }
		/// <summary>
		/// A zero-size rect never contains a point, so GUIText, which does not override this, never
		/// passes HitTest here, unlike Unity, which tests the drawn text's area.
		/// </summary>
		internal virtual Rect ScreenRect()
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width, p.y * Screen.height, 0f, 0f);
		}
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
		internal override Rect ScreenRect()
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public Font font;
		public Material material;
		public Color color = Color.white;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Vector2 pixelOffset;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public Color color = Color.white;
		public TextAnchor anchor;
		public TextAlignment alignment;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop;
		[NonSerialized] bool playing;
		[NonSerialized] double startedAt;

		/// <summary>Playing from Play() until, unless looping, the clip's length has passed (real time).</summary>
		public bool isPlaying
		{
			get { return playing && (loop || clip == null || (Engine.realtime - startedAt) * Math.Abs(pitch) < clip.length); }
		}
		public void Play() { playing = true; startedAt = Engine.realtime; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
