// Stand-in for the engine (Unity 4.x API): scene objects, components, GUI elements, sound and art.
// Objects leave the scene at the end of the frame in which they are destroyed, and from then on
// equal null, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool marked, gone;
		string objectName = "";

		public virtual string name { get => objectName; set => objectName = value; }

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.gone;
		public static bool operator ==(Object x, Object y)
		{
			bool xNull = !x, yNull = !y;
			return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) => !(x == y);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && !this;
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		public static Object Instantiate(Object original) => Engine.Instantiate(original);
		public static void Destroy(Object obj) => Engine.Destroy(obj);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			Add(new Transform(), false);
			Engine.Register(this);
		}

		public Transform transform => (Transform)components[0];
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public AudioSource audio => GetComponent<AudioSource>();

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.inScene && !o.gone && o.name == name);

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault(c => !c.gone);

		public T GetComponentInChildren<T>() where T : Component
		{
			T mine = GetComponent<T>();
			if (mine != null)
				return mine;
			foreach (Transform child in transform.children.ToList())
			{
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) => Add((Component)Activator.CreateInstance(type), true);

		internal Component Add(Component c, bool awake)
		{
			c.owner = this;
			components.Add(c);
			if (c is MonoBehaviour b && inScene)
			{
				Engine.behaviours.Add(b);
				if (awake && !Engine.loading)
					Engine.Awake(b);
			}
			return c;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public override string name { get => owner.name; set => owner.name = value; }
		public GUITexture guiTexture => owner.guiTexture;
		public AudioSource audio => owner.audio;
		public T GetComponent<T>() where T : Component => owner.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : Component => owner.GetComponentInChildren<T>();

		/// <summary>A built-in component is copied whole onto the copy of its object.</summary>
		internal virtual Component CopyFor(GameObject target)
		{
			Component c = (Component)MemberwiseClone();
			c.owner = target;
			return c;
		}
	}

	public sealed class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Vector3 worldPosition;

		public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
		public int childCount => children.Count;

		/// <summary>World position: moving an object moves its descendants with it.</summary>
		public Vector3 position
		{
			get => worldPosition;
			set => Move(value - worldPosition);
		}

		void Move(Vector3 by)
		{
			worldPosition = worldPosition + by;
			foreach (Transform child in children)
				child.Move(by);
		}

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		/// <summary>Walks the children by index, live, so changes during the walk are seen.</summary>
		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < children.Count; i++)
				yield return children[i];
		}

		internal override Component CopyFor(GameObject target) => throw new InvalidOperationException();
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var method = Engine.Method(GetType(), methodName);
			object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
			return Engine.StartCoroutine(this, (IEnumerator)method.Invoke(this, args), methodName);
		}

		public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);
		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Pending(this, methodName, Engine.now + time, 0));
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Engine.Pending(this, methodName, Engine.now + time, repeatRate));
		public void CancelInvoke() => Engine.invokes.RemoveAll(p => p.owner == this);
	}

	public class GUIElement : Behaviour
	{
		/// <summary>True when enabled, in the scene, and the point lies in its screen rect.</summary>
		public bool HitTest(Vector3 screenPosition) =>
			enabled && owner.inScene && !owner.gone && GetScreenRect().Contains(screenPosition);

		public virtual Rect GetScreenRect() => new Rect(0, 0, 0, 0);

		/// <summary>pixelInset moved by position x screen size and grown by localScale x screen size.</summary>
		internal Rect Place(Rect inset)
		{
			Vector3 p = transform.position, s = transform.localScale;
			return new Rect(inset.x + p.x * Screen.width, inset.y + p.y * Screen.height,
				inset.width + s.x * Screen.width, inset.height + s.y * Screen.height);
		}
	}

	public sealed class GUITexture : GUIElement
	{
		public Rect pixelInset { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture { get; set; }
		public override Rect GetScreenRect() => Place(pixelInset);
	}

	public sealed class GUIText : GUIElement
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; }
		public Color color { get; set; } = Color.white;
		public Vector2 pixelOffset { get; set; }
		public TextAnchor anchor { get; set; }
		public TextAlignment alignment { get; set; }
		/// <summary>
		/// The rect has zero size at the offset, whereas Unity's GUIText reports the bounds of its
		/// rendered text.
		/// </summary>
		public override Rect GetScreenRect() => Place(new Rect(pixelOffset.x, pixelOffset.y, 0, 0));
	}

	public sealed class AudioSource : Behaviour
	{
		double startedAt = double.NaN;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		/// <summary>
		/// pitch is stored but never read, so isPlaying ends after the clip's length at any pitch.
		/// In Unity, a higher pitch plays the clip faster.
		/// </summary>
		public float pitch { get; set; } = 1f;
		/// <summary>
		/// time is a plain value here that does not advance during playback. In Unity it reports
		/// the playback position.
		/// </summary>
		public float time { get; set; }
		public bool loop { get; set; }

		/// <summary>Plays for the clip's length, for ever when it loops.</summary>
		public bool isPlaying => clip != null && !double.IsNaN(startedAt) && (loop || Engine.now - startedAt < clip.length);

		public void Play()
		{
			if (clip == null)
				return;
			startedAt = Engine.now;
			Engine.Print("play " + clip.name);
		}

		internal override Component CopyFor(GameObject target)
		{
			AudioSource copy = (AudioSource)base.CopyFor(target);
			copy.startedAt = double.NaN;
			return copy;
		}
	}

	public sealed class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		/// <summary>
		/// SetBool only records the value; no state machine runs, so nothing changes on screen,
		/// unlike Unity's Animator.
		/// </summary>
		public void SetBool(string name, bool value) => bools[name] = value;

		internal override Component CopyFor(GameObject target)
		{
			Animator copy = (Animator)base.CopyFor(target);
			copy.bools = new Dictionary<string, bool>(bools);
			return copy;
		}
	}

	public sealed class Animation : Behaviour { }

	public sealed class Rigidbody : Component { }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public sealed class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();
		public void Apply() { }
	}

	public sealed class Font : Object
	{
		public Font(string name) { this.name = name; }
	}

	public sealed class AudioClip : Object
	{
		/// <summary>
		/// Unity's AudioClip has no public constructor; clips there come from assets or from
		/// AudioClip.Create.
		/// </summary>
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
		public float length { get; }
	}
}
