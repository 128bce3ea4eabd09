// Stand-in for the engine (Unity 4.x) player loop: the host loads a scene, sets each frame's input
// and runs frames; this runs the scripts' callbacks, coroutines and invokes in the engine's order
// and prints what a player would see or hear.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		const double Step = 1.0 / 60.0, FixedStep = 0.02, Slack = 1e-4;

		internal sealed class Routine
		{
			internal MonoBehaviour owner;
			internal IEnumerator body;
			internal string name;
			internal long frame;
			internal double time;
		}

		internal sealed class Pending
		{
			internal readonly MonoBehaviour owner;
			internal readonly string method;
			internal readonly double rate;
			internal double due;
			internal Pending(MonoBehaviour owner, string method, double due, double rate) { this.owner = owner; this.method = method; this.due = due; this.rate = rate; }
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<Pending> invokes = new List<Pending>();
		static List<(long frame, Action action)> later = new List<(long, Action)>();
		static List<Object> doomed = new List<Object>();
		internal static List<(Rect, Texture)> guiWindows = new List<(Rect, Texture)>(), guiButtons = new List<(Rect, Texture)>();
		internal static bool loading, quitAsked;
		internal static double now, fixedNow;
		internal static long frame;
		internal static string resourcesPath = "Resources";

		/// <summary>Where the engine prints what it plays, opens, logs and what scripts throw.</summary>
		public static TextWriter Out { get; set; } = Console.Out;
		public static bool Quitted { get; private set; }
		public static IEnumerable<GameObject> Scene => objects.Where(o => o.inScene && !o.gone).ToList();
		/// <summary>The OnGUI windows and buttons of the last frame, as screen rects (y up).</summary>
		public static IEnumerable<(Rect rect, Texture texture)> GuiWindows => guiWindows.Select(Flip).ToList();
		public static IEnumerable<(Rect rect, Texture texture)> GuiButtons => guiButtons.Select(Flip).ToList();

		static (Rect, Texture) Flip((Rect r, Texture t) g) => (new Rect(g.r.x, Screen.height - g.r.y - g.r.height, g.r.width, g.r.height), g.t);

		/// <summary>A new, empty world. Objects made until Load stay without Awake.</summary>
		public static void Reset(int width, int height, string dataPath, string resources, int seed)
		{
			objects = new List<GameObject>();
			behaviours = new List<MonoBehaviour>();
			routines = new List<Routine>();
			invokes = new List<Pending>();
			later = new List<(long, Action)>();
			doomed = new List<Object>();
			guiWindows = new List<(Rect, Texture)>();
			guiButtons = new List<(Rect, Texture)>();
			loading = true;
			quitAsked = Quitted = false;
			now = fixedNow = 0;
			frame = 0;
			Time.time = 0;
			Time.deltaTime = (float)Step;
			Screen.width = width;
			Screen.height = height;
			Application.persistentDataPath = dataPath;
			resourcesPath = resources;
			Random.rng = new System.Random(seed);
			AudioListener.volume = 1f;
			Input.down = Input.held = Input.up = Input.escape = false;
			Input.current = new Touch[0];
			FacebookAndroid.Reset();
		}

		/// <summary>Takes a prefab and its descendants out of the scene: not found, no callbacks.</summary>
		public static void MakePrefab(GameObject root)
		{
			root.inScene = false;
			objects.Remove(root);
			behaviours.RemoveAll(b => b.owner == root);
			foreach (Transform child in root.transform)
				MakePrefab(child.gameObject);
		}

		/// <summary>Loads the scene: every Awake, in creation order.</summary>
		public static void Load()
		{
			loading = false;
			foreach (MonoBehaviour b in behaviours.ToList())
				if (!b.awoken)
					Awake(b);
			Destroying();
		}

		public static void Print(string text) => Out.WriteLine(FormattableString.Invariant($"{now:0.00} {text}"));

		/// <summary>Sets the pointer for the next frame: mouse button 0 and touch 0 together.</summary>
		public static void Pointer(TouchPhase phase, float x, float y)
		{
			Input.position = new Vector3(x, y, 0);
			Input.down = phase == TouchPhase.Began;
			Input.held = phase != TouchPhase.Ended;
			Input.up = phase == TouchPhase.Ended;
			Input.current = new[] { new Touch { fingerId = 0, position = new Vector2(x, y), phase = phase } };
		}

		public static void Key(KeyCode key) => Input.escape = key == KeyCode.Escape;

		public static void Frame()
		{
			if (Quitted)
				return;
			frame++;
			now = frame * Step;
			Time.time = (float)now;
			Time.deltaTime = (float)Step;
			for (var waiting = Live(b => !b.started); waiting.Count > 0; waiting = Live(b => !b.started))
				foreach (MonoBehaviour b in waiting)
				{
					b.started = true;
					Call(b, "Start");
				}
			while (fixedNow + FixedStep <= now + Slack)
			{
				fixedNow += FixedStep;
				Time.deltaTime = (float)FixedStep;
				foreach (MonoBehaviour b in Live(b => b.started))
					Call(b, "FixedUpdate");
			}
			Time.deltaTime = (float)Step;
			foreach (MonoBehaviour b in Live(b => b.started))
				Call(b, "Update");
			foreach (Pending p in invokes.ToList())
				if (invokes.Contains(p) && p.due <= now + Slack)
				{
					if (p.rate > 0)
						p.due += p.rate;
					else
						invokes.Remove(p);
					Run(p.owner, p.method, () => Method(p.owner.GetType(), p.method).Invoke(p.owner, null));
				}
			foreach (var (when, action) in later.Where(l => l.frame < frame).ToList())
			{
				later.RemoveAll(l => l.action == action);
				action();
			}
			foreach (Routine r in routines.ToList())
				if (routines.Contains(r) && frame >= r.frame && now >= r.time - Slack)
					Resume(r);
			foreach (MonoBehaviour b in Live(b => b.started))
				Call(b, "LateUpdate");
			guiWindows.Clear();
			guiButtons.Clear();
			// OnGUI runs exactly once per frame here. Unity calls it at least twice per frame, for
			// layout and repaint, and once more for each input event.
			foreach (MonoBehaviour b in Live(b => b.started))
				Call(b, "OnGUI");
			Destroying();
			Input.down = Input.up = Input.escape = false;
			if (!Input.held)
				Input.current = new Touch[0];
			else
				Input.current = Input.current.Select(t => new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Stationary }).ToArray();
			if (quitAsked)
				Quit();
		}

		/// <summary>OnApplicationQuit on every behaviour, then everything is destroyed.</summary>
		public static void Quit()
		{
			if (Quitted)
				return;
			foreach (MonoBehaviour b in behaviours.ToList())
				Call(b, "OnApplicationQuit");
			foreach (GameObject o in objects.ToList())
				if (o.transform.parent == null)
					Destroy(o);
			Destroying();
			Quitted = true;
		}

		/// <summary>Runs an action on a later frame, as a plug-in answers.</summary>
		internal static void Later(Action action) => later.Add((frame, action));

		static List<MonoBehaviour> Live(Func<MonoBehaviour, bool> which) =>
			behaviours.Where(b => !b.gone && b.enabled && b.awoken && which(b)).ToList();

		internal static void Register(GameObject o)
		{
			o.inScene = true;
			objects.Add(o);
		}

		internal static void Awake(MonoBehaviour b)
		{
			b.awoken = true;
			Call(b, "Awake");
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>The method of that name on the script's class, whatever its access.</summary>
		internal static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m))
				return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault(x => x.Name == name);
			return methods[(type, name)] = m;
		}

		static void Call(MonoBehaviour b, string callback)
		{
			// A callback declared as an IEnumerator, such as a coroutine Start, is invoked and its
			// result dropped here, so none of its body runs. Unity instead starts such a callback
			// as a coroutine.
			MethodInfo m = Method(b.GetType(), callback);
			if (m != null && m.GetParameters().Length == 0 && !b.gone)
				Run(b, callback, () => m.Invoke(b, null));
		}

		/// <summary>An exception from a script is printed and the frame goes on.</summary>
		static bool Run(MonoBehaviour b, string what, Action action)
		{
			try
			{
				action();
				return true;
			}
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null)
					e = e.InnerException;
				Print($"exception {e.GetType().Name}: {e.Message} (in {b.GetType().Name}.{what})");
				return false;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body, string name)
		{
			Routine r = new Routine { owner = owner, body = body, name = name };
			routines.Add(r);
			Resume(r);
			return new Coroutine();
		}

		static void Resume(Routine r)
		{
			bool more = false;
			if (!Run(r.owner, r.name ?? r.body.GetType().Name, () => more = r.body.MoveNext()) || !more)
			{
				routines.Remove(r);
				return;
			}
			r.frame = frame + 1;
			// Any yield other than WaitForSeconds, including a Coroutine or a nested IEnumerator,
			// resumes on the next frame here. Unity instead waits for a yielded coroutine to
			// finish.
			r.time = r.body.Current is WaitForSeconds w ? now + w.seconds : 0;
		}

		internal static Object Instantiate(Object original)
		{
			if (!(original is GameObject source) || !source)
				throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy(source, map);
			copy.name = source.name + "(Clone)";
			foreach (var (from, to) in map.Where(p => p.Key is MonoBehaviour).ToList())
			{
				((MonoBehaviour)to).enabled = ((MonoBehaviour)from).enabled;
				for (Type t = from.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
						f.SetValue(to, Remap(f.GetValue(from), f.FieldType, map));
			}
			foreach (Object made in map.Values.ToList())
				if (made is MonoBehaviour b && copy.inScene)
					Awake(b);
			return copy;
		}

		static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.position = source.transform.position;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Skip(1).Where(c => !c.marked && !c.gone))
				map[c] = copy.Add(c is MonoBehaviour ? (Component)Activator.CreateInstance(c.GetType()) : c.CopyFor(copy), false);
			foreach (Transform child in source.transform.children.ToList())
				if (!child.gameObject.marked)
					Copy(child.gameObject, map).transform.parent = copy.transform;
			return copy;
		}

		/// <summary>Lists and arrays become new copies; references inside the copy point to the copy.</summary>
		static object Remap(object value, Type type, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (type.IsArray)
			{
				Type element = type.GetElementType();
				if (value == null)
					return Array.CreateInstance(element, new int[type.GetArrayRank()]);
				Array copy = (Array)((Array)value).Clone();
				if (copy.Rank == 1)
					for (int i = 0; i < copy.Length; i++)
						copy.SetValue(Remap(copy.GetValue(i), element, map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				if (value != null)
					foreach (object item in (IList)value)
						copy.Add(Remap(item, type.GetGenericArguments()[0], map));
				return copy;
			}
			return value;
		}

		internal static void Destroy(Object obj)
		{
			// Destroying a Transform is silently ignored here, whereas Unity logs an error for it.
			if (!obj || obj.marked || obj is Transform)
				return;
			obj.marked = true;
			doomed.Add(obj);
			if (obj is GameObject o)
				foreach (Transform child in o.transform.children)
					Destroy(child.gameObject);
		}

		/// <summary>End of frame: OnDestroy, then the object leaves its parent and the scene.</summary>
		static void Destroying()
		{
			while (doomed.Count > 0)
			{
				Object obj = doomed[0];
				doomed.RemoveAt(0);
				if (obj.gone)
					continue;
				if (obj is GameObject o)
				{
					foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
						Call(b, "OnDestroy");
					o.transform.parent = null;
					foreach (Component c in o.components)
						Gone(c);
					objects.Remove(o);
					o.gone = true;
				}
				else if (obj is Component c)
				{
					if (c is MonoBehaviour b)
						Call(b, "OnDestroy");
					c.owner.components.Remove(c);
					Gone(c);
				}
			}
		}

		static void Gone(Component c)
		{
			c.gone = c.marked = true;
			if (c is MonoBehaviour b)
			{
				behaviours.Remove(b);
				routines.RemoveAll(r => r.owner == b);
				invokes.RemoveAll(p => p.owner == b);
			}
		}
	}
}
