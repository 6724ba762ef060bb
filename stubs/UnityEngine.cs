// Stand-in for the Unity engine (UnityEngine): objects, scripts, player loop and physics, only what the scripts
// call; Engine is the host's handle on it.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class Object {
	public static GameObject Instantiate(GameObject original) => Instantiate(original, original.transform.position, original.transform.rotation);

	public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
		var map = new Dictionary<object, object>();
		var copy = original.Copy(map);
		foreach (var c in map.Values.OfType<Component>())
			foreach (var f in c.GetType().GetFields(Engine.members))
				if (f.GetValue(c) is object v && map.TryGetValue(v, out var n)) f.SetValue(c, n);
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		Engine.Enable(copy);
		return copy;
	}

	public static T[] FindObjectsOfType<T>() => Engine.Live().SelectMany(g => g.components).OfType<T>().ToArray();
	/// <summary>
	/// Only detaches the object when its time comes, with no OnDisable or OnDestroy, unlike Unity,
	/// which sends both.
	/// </summary>
	public static void Destroy(GameObject obj, float t = 0) => Engine.destroys.Add((obj, Time.time + t));
}

public class GameObject : Object {
	public string name, tag = "Untagged";
	public readonly Transform transform;
	internal readonly List<Component> components = new();
	public bool activeSelf { get; private set; } = true;

	// In the loaded scene unless Engine.Prefab takes it out.
	public GameObject(string name) {
		this.name = name;
		transform = new Transform { gameObject = this };
		Engine.roots.Add(transform);
	}

	internal bool Live => activeSelf && (transform.parent?.gameObject.Live ?? Engine.roots.Contains(transform));
	public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

	public T AddComponent<T>() where T : Component, new() {
		var c = new T { gameObject = this };
		components.Add(c);
		return c;
	}

	/// <summary>
	/// Turning an object off sends nothing here, unlike Unity, which sends OnDisable to its
	/// scripts.
	/// </summary>
	public void SetActive(bool value) {
		if (activeSelf != value && (activeSelf = value) && Live) Engine.Enable(this);
	}

	public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
	/// <summary>
	/// An undefined tag gives null here, unlike Unity, which throws for a tag that is not defined.
	/// </summary>
	public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag);

	internal void Send(string message, object arg = null) {
		foreach (var b in components.OfType<MonoBehaviour>()) b.Call(message, arg);
	}

	internal GameObject Copy(Dictionary<object, object> map) {
		var g = new GameObject(name) { tag = tag, activeSelf = activeSelf };
		map[this] = g;
		g.transform.localPosition = transform.localPosition;
		g.transform.rotation = transform.rotation;
		foreach (var c in components) g.components.Add((Component)(map[c] = c.MemberwiseCopy()));
		foreach (var t in transform.children) t.gameObject.Copy(map).transform.parent = g.transform;
		return g;
	}
}

public class Component : Object {
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public string tag => gameObject.tag;
	public T GetComponent<T>() => gameObject.GetComponent<T>();
	internal object MemberwiseCopy() => MemberwiseClone();
}

// Nothing tilts here: up and right are the world's.
public class Transform : Component {
	internal readonly List<Transform> children = new();
	Transform owner;
	public Vector3 localPosition;
	public Quaternion rotation;

	public Transform parent {
		get => owner;
		set {
			(owner?.children ?? Engine.roots).Remove(this);
			owner = value;
			(value?.children ?? Engine.roots).Add(this);
		}
	}

	public Vector3 position {
		get => localPosition + (parent?.position ?? Vector3.zero);
		set => localPosition = value - (parent?.position ?? Vector3.zero);
	}

	public Vector3 up => Vector3.up;
	public Vector3 right => Vector3.right;

	// The scripts turn objects in place.
	public void RotateAround(Vector3 point, Vector3 axis, float angle) => rotation = Quaternion.Euler(rotation.eulerAngles + axis * angle);
	public T[] GetComponentsInChildren<T>() => Engine.Tree(gameObject).SelectMany(g => g.components.Prepend(g.transform)).OfType<T>().ToArray();
}

public class MonoBehaviour : Component {
	internal bool started;

	internal object Call(string method, object arg = null) {
		var m = GetType().GetMethod(method, Engine.members);
		return m?.Invoke(this, m.GetParameters().Length > 0 ? new[] { arg } : null);
	}

	public void StartCoroutine(IEnumerator routine) => Engine.Run(new(this, null, routine));
	public void StartCoroutine(string method) => Engine.Run(new(this, method, (IEnumerator)Call(method)));
	public void StopCoroutine(string method) => Engine.routines.RemoveAll(r => r.owner == this && r.name == method);
	public void Invoke(string method, float time) => InvokeRepeating(method, time, 0);
	public void InvokeRepeating(string method, float time, float repeatRate) => StartCoroutine(Repeat(method, time, repeatRate));

	IEnumerator Repeat(string method, float time, float repeatRate) {
		yield return new WaitForSeconds(time);
		do {
			Call(method);
			yield return new WaitForSeconds(repeatRate);
		} while (repeatRate > 0);
	}
}

// The player loop, run by the host one frame (1/60 s) at a time.
public static class Engine {
	public static System.Action[] levels;
	public static bool quit;
	internal static int? next;
	internal static readonly List<Transform> roots = new();
	internal static readonly List<Routine> routines = new();
	internal static readonly List<(GameObject obj, float at)> destroys = new();
	internal const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	internal record Routine(MonoBehaviour owner, string name, IEnumerator it) {
		internal int frame;
		internal float wake;
	}

	public static GameObject Prefab(GameObject g) {
		roots.Remove(g.transform);
		return g;
	}

	public static void LoadLevel(int index) {
		roots.Clear();
		levels[index]();
		foreach (var g in Live()) g.Send("OnEnable");
	}

	public static void Frame() {
		Time.frameCount++;
		Time.deltaTime = Time.timeScale / 60;
		Time.time += Time.deltaTime;
		var scripts = Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		foreach (var b in scripts.Where(b => !b.started && b.gameObject.Live)) {
			b.started = true;
			b.Call("Start");
		}
		foreach (var b in scripts.Where(b => b.started && b.gameObject.Live)) b.Call("Update");
		routines.RemoveAll(r => !r.owner.gameObject.Live);
		foreach (var r in routines.ToList())
			if (routines.Contains(r) && Time.frameCount > r.frame && Time.time >= r.wake) Step(r);
		// One physics step per frame, on the frame's clock, unlike Unity, which runs fixed steps
		// on their own interval.
		if (Time.timeScale > 0) Physics.Step();
		foreach (var d in destroys.Where(d => d.at <= Time.time).ToList()) {
			destroys.Remove(d);
			d.obj.transform.parent = null;
			roots.Remove(d.obj.transform);
		}
		if (next is int level) {
			next = null;
			LoadLevel(level);
		}
	}

	internal static IEnumerable<GameObject> Tree(GameObject g) =>
		g.activeSelf ? g.transform.children.SelectMany(c => Tree(c.gameObject)).Prepend(g) : new GameObject[0];

	internal static List<GameObject> Live() => roots.SelectMany(t => Tree(t.gameObject)).ToList();

	internal static void Enable(GameObject g) {
		foreach (var o in Tree(g).ToList()) o.Send("OnEnable");
	}

	internal static void Run(Routine r) {
		routines.Add(r);
		Step(r);
	}

	static void Step(Routine r) {
		if (!r.it.MoveNext()) {
			routines.Remove(r);
			return;
		}
		r.frame = Time.frameCount;
		r.wake = Time.time + ((r.it.Current as WaitForSeconds)?.seconds ?? 0);
	}
}

// Boxes that send trigger and collision messages when they begin to overlap. Nothing pushes back.
public enum RigidbodyConstraints { None }

public class Rigidbody : Component {
	public Vector3 velocity, angularVelocity;
	public bool useGravity = true;
	/// <summary>
	/// Never read here, unlike Unity, where constraints freeze movement or rotation on chosen axes.
	/// </summary>
	public RigidbodyConstraints constraints;
	Vector3? target;

	public void MovePosition(Vector3 position) => target = position;

	internal void Step() {
		if (useGravity) velocity += Vector3.up * (-9.81f * Time.deltaTime);
		transform.position = (target ?? transform.position) + velocity * Time.deltaTime;
		target = null;
	}
}

public class Collider : Component {
	public bool isTrigger;
	public Vector3 size;

	internal bool Overlaps(Collider other) {
		// Boxes stay aligned with the world axes whatever the rotation, unlike Unity's box
		// colliders, which turn with their objects.
		Vector3 d = transform.position - other.transform.position, s = (size + other.size) / 2;
		return System.Math.Abs(d.x) < s.x && System.Math.Abs(d.y) < s.y && System.Math.Abs(d.z) < s.z;
	}
}

public record Collision(Collider collider) {
	public GameObject gameObject => collider.gameObject;
	public Rigidbody rigidbody => collider.GetComponent<Rigidbody>();
}

public static class Physics {
	static readonly HashSet<(Collider, Collider)> ignored = new();
	static HashSet<(Collider, Collider)> contacts = new();

	public static void IgnoreCollision(Collider collider1, Collider collider2) {
		ignored.Add((collider1, collider2));
		ignored.Add((collider2, collider1));
	}

	internal static void Step() {
		var live = Engine.Live();
		foreach (var rb in live.SelectMany(g => g.components.OfType<Rigidbody>())) rb.Step();
		var colliders = live.SelectMany(g => g.components.OfType<Collider>()).ToList();
		var now = new HashSet<(Collider, Collider)>();
		for (int i = 0; i < colliders.Count; i++)
			for (int j = i + 1; j < colliders.Count; j++) {
				Collider a = colliders[i], b = colliders[j];
				if (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null || ignored.Contains((a, b)) || !a.Overlaps(b)) continue;
				now.Add((a, b));
				if (contacts.Contains((a, b))) continue;
				bool trigger = a.isTrigger || b.isTrigger;
				a.gameObject.Send(trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? b : new Collision(b));
				b.gameObject.Send(trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? a : new Collision(a));
			}
		contacts = now;
	}
}
}
