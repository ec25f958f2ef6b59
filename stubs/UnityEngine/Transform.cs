// Stand-in for the game engine (UnityEngine): the scene tree (Transform, RectTransform), the camera
// and the components the scripts colour or play (CanvasRenderer, AudioSource). Nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localEulerAngles { get; set; }
		public Vector3 position
		{
			// Only the parent's position is added, unlike Unity, which also applies the parent's
			// rotation and scale.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Transform parent { get { return parentTransform; } }
		public Transform root { get { return parent == null ? this : parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 world = position;
			if (parentTransform != null) parentTransform.children.Remove(this);
			else EnginePlayer.roots.Remove(gameObject);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			else EnginePlayer.roots.Add(gameObject);
			if (worldPositionStays) position = world;
		}

		// A relative path ("a/b/c"); inactive children are found too.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		/// <summary>
		/// The angles are simply added, unlike Unity, which composes a rotation in local space.
		/// </summary>
		public void Rotate(float x, float y, float z) { localEulerAngles = localEulerAngles + new Vector3(x, y, z); }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }

		// Bottom left, top left, top right, bottom right, around the pivot at the centre.
		public void GetWorldCorners(Vector3[] corners)
		{
			Vector3 p = position;
			float w = sizeDelta.x * localScale.x / 2, h = sizeDelta.y * localScale.y / 2;
			corners[0] = new Vector3(p.x - w, p.y - h, p.z);
			corners[1] = new Vector3(p.x - w, p.y + h, p.z);
			corners[2] = new Vector3(p.x + w, p.y + h, p.z);
			corners[3] = new Vector3(p.x + w, p.y - h, p.z);
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		// The viewport's centre is the world's origin, one world unit a screen pixel.
		public Vector3 ViewportToWorldPoint(Vector3 viewport)
		{
			return new Vector3((viewport.x - 0.5f) * Screen.width, (viewport.y - 0.5f) * Screen.height, viewport.z);
		}
	}

	public class CanvasRenderer : Component
	{
		Color color = new Color(1f, 1f, 1f, 1f);
		public Color GetColor() { return color; }
		public void SetColor(Color value) { color = value; }
		public float GetAlpha() { return color.a; }
		public void SetAlpha(float alpha) { color.a = alpha; }
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		float endTime;
		bool playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying
		{
			get { return playing && clip != null && (loop || Time.time < endTime); }
		}

		public void Play()
		{
			playing = true;
			endTime = Time.time + (clip == null ? 0f : clip.length);
		}
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}
}
