// Stand-in for UnityEngine (Unity 4 API), which can't run here: Object, Component, Behaviour,
// MonoBehaviour, GameObject and Transform, with only the members the scripts and the other
// stand-ins call. It draws nothing; Engine.cs sends the messages and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>
		/// Only this conversion notices destruction: == is not overloaded in this stub, so a
		/// destroyed object never equals null here, unlike Unity, where it does.
		/// </summary>
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		/// <summary>Copies a GameObject hierarchy into the scene; the copy gets Awake, then Start.</summary>
		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be copied here, and the copy keeps the original's name; Unity
			// also takes components and appends "(Clone)" to the name.
			GameObject copy = ((GameObject)original).Copy(null);
			Engine.roots.Add(copy);
			if (copy.activeSelf)
				copy.Wake();
			return copy;
		}

		/// <summary>Takes a GameObject and its children out of the scene.</summary>
		public static void Destroy(Object o)
		{
			// The object leaves the scene at once here; Unity defers the actual destruction until
			// after the current frame's updates.
			GameObject g = (GameObject)o;
			if (g.transform.parent == null)
				Engine.roots.Remove(g);
			else
				g.transform.parent.children.Remove(g.transform);
			g.Kill();
		}

		/// <summary>The components of type T on active objects in the scene.</summary>
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject g in Engine.All())
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is T)
							found.Add((T)c);
			return found.ToArray();
		}

		internal Object Clone()
		{
			return (Object)MemberwiseClone();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		bool active = true;
		public string tag = "Untagged";

		public GameObject(string name) : this(name, true) {}

		GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (inScene)
				Engine.roots.Add(this);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		// Active in the hierarchy of a loaded scene, so it gets messages.
		internal bool Live
		{
			get
			{
				Transform root = transform;
				while (root.parent != null)
					root = root.parent;
				return Engine.loaded && activeInHierarchy && Engine.roots.Contains(root.gameObject);
			}
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T)
					return (T)c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			return components.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray();
		}

		/// <summary>Constructs the component, private constructors too; Awake and OnEnable follow once the
		/// object is active in a loaded scene.</summary>
		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && Live)
				Engine.Awaken(b);
			return c;
		}

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			bool was = Live;
			active = value;
			if (value && Live)
				Wake();
			else if (!value && was)
				Sleep();
		}

		// Awake (once) and OnEnable down the active hierarchy.
		internal void Wake()
		{
			if (!Engine.loaded)
				return;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour)
					Engine.Awaken((MonoBehaviour)c);
			foreach (Transform t in transform.children.ToArray())
				if (t.gameObject.active)
					t.gameObject.Wake();
		}

		// OnDisable down the active hierarchy; its coroutines stop.
		void Sleep()
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null)
					continue;
				if (b.enabled && b.awoken)
					Engine.Send(b, "OnDisable");
				Engine.Stop(b, null, false);
			}
			foreach (Transform t in transform.children.ToArray())
				if (t.gameObject.active)
					t.gameObject.Sleep();
		}

		internal void Kill()
		{
			destroyed = true;
			foreach (Component c in components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour)
					Engine.Stop((MonoBehaviour)c, null, true);
			}
			foreach (Transform t in transform.children)
				t.gameObject.Kill();
		}

		// Names, tags, active flags, local transforms and a member-wise copy of each component.
		internal GameObject Copy(Transform parent)
		{
			GameObject g = new GameObject(name, false);
			g.tag = tag;
			g.active = active;
			g.transform.localPosition = transform.localPosition;
			g.transform.localRotation = transform.localRotation;
			g.transform.localScale = transform.localScale;
			if (parent != null)
				g.transform.parent = parent;
			foreach (Component c in components)
			{
				if (c is Transform)
					continue;
				Component copy = (Component)c.Clone();
				copy.gameObject = g;
				MonoBehaviour b = copy as MonoBehaviour;
				if (b != null)
					b.awoken = b.started = false;
				g.components.Add(copy);
			}
			foreach (Transform t in transform.children)
				t.gameObject.Copy(g.transform);
			return g;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public HingeJoint hingeJoint { get { return gameObject.hingeJoint; } }
		public AudioSource audio { get { return gameObject.audio; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		/// <summary>Calls the method on every MonoBehaviour of this object, disabled ones too.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in gameObject.components.ToArray())
				if (c is MonoBehaviour)
					Engine.Send((MonoBehaviour)c, methodName, value);
		}
	}

	public class Behaviour : Component
	{
		bool on = true;

		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value)
					return;
				on = value;
				MonoBehaviour b = this as MonoBehaviour;
				if (b != null && b.awoken && gameObject.Live)
					Engine.Send(b, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Start(this, routine, null);
		}

		public void StartCoroutine(string methodName)
		{
			Engine.Start(this, (IEnumerator)Engine.Send(this, methodName), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.Stop(this, methodName, false);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.Invoke(this, methodName, time);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		internal Quaternion localRotation = Quaternion.identity;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		internal Transform() {}

		/// <summary>Setting it keeps the local values (the scripts never set it; the host does).</summary>
		public Transform parent
		{
			get { return parentTransform; }
			// Unity's parent setter keeps the world position and adjusts the local values; this
			// one leaves the local values as they are.
			set
			{
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				else
					Engine.roots.Remove(gameObject);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				else
					Engine.roots.Add(gameObject);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Vector3 lossyScale
		{
			get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition); }
			set
			{
				if (parent == null)
				{
					localPosition = value;
					return;
				}
				Vector3 v = Quaternion.Inverse(parent.rotation) * (value - parent.position), s = parent.lossyScale;
				localPosition = new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
			}
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public void LookAt(Transform target)
		{
			rotation = Quaternion.LookRotation(target.position - position);
		}
	}
}
