// Stands in for Unity: objects, components and the components the game's scripts use, with only
// the members that they call. Engine.cs runs the scripts as Unity would.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }
	}

	public class GameObject : Object {
		/// <summary>
		/// Any tag string is accepted here; Unity throws when a tag not defined in the project is
		/// assigned.
		/// </summary>
		public string tag = "Untagged";
		private readonly List<Component> components = new List<Component> ();
		private bool active = true;

		public GameObject (string name) {
			this.name = name;
			AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value) {
			// Only the flag changes here; Unity also calls OnEnable or OnDisable on the object's
			// scripts.
			active = value;
		}

		/// <summary>
		/// No Awake or OnEnable is called here, unlike Unity, which calls them as the component is
		/// added to an active object.
		/// </summary>
		public T AddComponent<T> () where T : Component, new () {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : Component {
			foreach (Component c in components) {
				if (c is T) return (T)c;
			}
			return null;
		}

		// Calls the method of that name, private too, on each behaviour of the object.
		public void SendMessage (string methodName, object value) {
			foreach (Component c in components.ToArray ()) {
				if (c is MonoBehaviour) ((MonoBehaviour)c).Call (methodName, value);
			}
		}

		internal MonoBehaviour[] behaviours () {
			return components.FindAll (c => c is MonoBehaviour).ConvertAll (c => (MonoBehaviour)c).ToArray ();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T> ();
		}

		public T GetComponentInParent<T> () where T : Component {
			T found = GetComponent<T> ();
			return found != null || transform.parent == null ? found : transform.parent.GetComponentInParent<T> ();
		}

		/// <summary>
		/// Inactive children are searched too, unlike Unity, whose default search returns only
		/// components on active objects.
		/// </summary>
		public T GetComponentInChildren<T> () where T : Component {
			T found = GetComponent<T> ();
			for (int i = 0; found == null && i < transform.childCount; i++) {
				found = transform.GetChild (i).GetComponentInChildren<T> ();
			}
			return found;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void StartCoroutine (string methodName) {
			StartCoroutine ((IEnumerator)Call (methodName, null));
		}

		public void StartCoroutine (IEnumerator routine) {
			Engine.Run (routine);
		}

		internal object Call (string methodName, object value) {
			MethodInfo method = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) return null;
			object[] args = method.GetParameters ().Length == 0 ? null : new object[] { value };
			return method.Invoke (this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 eulerAngles;
		private Transform parentTransform;
		private readonly List<Transform> children = new List<Transform> ();

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) parentTransform.children.Remove (this);
				parentTransform = value;
				if (value != null) value.children.Add (this);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index) {
			return children[index];
		}

		public void Rotate (Vector3 eulers) {
			eulerAngles = eulerAngles + eulers;
		}

		// Turns to face the point: pitch about x, yaw about y, as Unity's angles go.
		public void LookAt (Vector3 worldPosition) {
			Vector3 d = worldPosition - position;
			float toDegrees = 180f / (float)System.Math.PI;
			float pitch = -(float)System.Math.Atan2 (d.y, System.Math.Sqrt (d.x * d.x + d.z * d.z)) * toDegrees;
			eulerAngles = new Vector3 (pitch, (float)System.Math.Atan2 (d.x, d.z) * toDegrees, 0f);
		}
	}

	public class Collider : Component {
	}

	public class Camera : Behaviour {
	}

	public class Light : Behaviour {
		private float lightIntensity = 1f;

		// Unity keeps a light's intensity between 0 and 8.
		public float intensity {
			get { return lightIntensity; }
			set { lightIntensity = System.Math.Clamp (value, 0f, 8f); }
		}
	}

	public class Animator : Behaviour {
		public bool applyRootMotion = true;
		public string state;

		public void Play (string stateName) {
			state = stateName;
		}
	}

	public class ParticleSystem : Component {
		public int emitted;

		/// <summary>
		/// Only a count rises here; Unity spawns the particles.
		/// </summary>
		public void Emit (int count) {
			emitted += count;
		}
	}
}
