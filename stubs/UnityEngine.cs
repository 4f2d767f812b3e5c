// Stand-in for the Unity engine, which can't run here: only the members that the game's scripts
// and the start call. It keeps the scene's objects in a list; the host (example/) runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }

		/// <summary>
		/// Removes the object at once; Unity destroys it at the end of the frame.
		/// </summary>
		public static void Destroy (Object obj) {
			if (obj is GameObject g) {
				g.destroyed = true;
				GameObject.scene.Remove(g);
			}
		}

		public static T[] FindObjectsOfType<T> () where T : Object {
			return GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool destroyed;
		bool active = true;
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public bool activeSelf => active && !destroyed;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value) {
			active = value;
		}

		public T GetComponent<T> () => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T> () where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		// "A/B/C" names an object C whose parent is B, whose parent is A.
		public static GameObject Find (string name) => scene.FirstOrDefault(g => g.activeInHierarchy && g.Is(name));

		bool Is (string path) {
			int i = path.LastIndexOf('/');
			if (i < 0) return name == path;
			return name == path.Substring(i + 1) && transform.parent != null && transform.parent.gameObject.Is(path.Substring(0, i));
		}

		/// <summary>
		/// A message that no component takes is ignored here; Unity's default logs an error.
		/// </summary>
		public void SendMessage (string methodName, object value = null) {
			foreach (var c in components.ToArray()) {
				var m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour {
		public static void print (object message) => Debug.Log(message);
	}

	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition;
		/// <summary>
		/// A plain field here, not derived from a rotation as in Unity; position below ignores
		/// rotation and scale.
		/// </summary>
		public Vector3 eulerAngles;
		public Transform root => parent == null ? this : parent.root;

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3();
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public class Rigidbody : Component {
		/// <summary>
		/// False by default here; Unity's Rigidbody starts with gravity on.
		/// </summary>
		public bool useGravity;
	}

	public class Collider : Component { }

	public class Collision {
		public GameObject gameObject;
		public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
	}

	public class Renderer : Component {
		public Material material;
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class Material : Object { }
	public class Sprite : Object { }
	public class Canvas : Behaviour { }

	public static class Time {
		public static float deltaTime;
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine(message);
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Kept in memory only; Unity keeps PlayerPrefs between runs.
		/// </summary>
		static Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt (string key) => values.GetValueOrDefault(key);
		public static void SetInt (string key, int value) => values[key] = value;
		public static void DeleteAll () => values.Clear();
	}

	public static class Application {
		public static string loadedLevelName => SceneManager.GetActiveScene().name;
		public static void LoadLevel (string name) => SceneManager.LoadScene(name);
	}

	public static class Social {
		public static ISocialPlatform Active = new Local();
		public static ILocalUser localUser => Active.localUser;
		public static void ReportScore (long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		static Scene active;
		public static event Action<Scene> sceneLoaded;

		public static Scene GetActiveScene () => active;

		/// <summary>
		/// Loads at once, calling sceneLoaded before it returns; Unity finishes loading a scene in
		/// the next frame.
		/// </summary>
		public static void LoadScene (string name) {
			foreach (var g in GameObject.scene.ToArray()) Object.Destroy(g);
			active = new Scene { name = name };
			sceneLoaded?.Invoke(active);
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
	}

	public class Image : Behaviour { }
	public class Button : Behaviour { }
	public class Slider : Behaviour { }
}

namespace UnityEngine.EventSystems {
	public class BaseEventData { }
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate (Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportScore (long score, string board, Action<bool> callback);
	}

	// Unity's own platform, active until another is: nobody is signed in on it, so nothing is reported.
	public class Local : ISocialPlatform, ILocalUser {
		public ILocalUser localUser => this;
		public bool authenticated => false;
		public void Authenticate (Action<bool> callback) => callback(false);
		public void ReportScore (long score, string board, Action<bool> callback) => callback(false);
	}
}
