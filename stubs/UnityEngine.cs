// A plain stand-in for the Unity engine, not the engine: it draws and plays nothing. It holds only the members
// that src/ and the start call, and the engine's own part of running Start, Update and coroutines frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;

namespace UnityEngine {
	public class SerializeField : Attribute {
	}

	public static class Application {
		public static string persistentDataPath;
		public static string streamingAssetsPath;
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public class GameObject {
		private readonly List<Component> components = new List<Component>();

		public GameObject() {
			AddComponent<Transform>();
		}

		public Transform transform => GetComponent<Transform>();

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			(component as MonoBehaviour)?.Load();
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	}

	public class Component {
		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component {
	}

	/// <summary>
	/// As in the engine, each behaviour's Start runs once before its first Update, then Update every frame, in the
	/// order in which the behaviours were added.
	/// </summary>
	public class MonoBehaviour : Component {
		private static readonly List<MonoBehaviour> scene = new List<MonoBehaviour>();
		private static List<Coroutine> waiting = new List<Coroutine>();
		private bool started;

		public static void RunFrame() {
			foreach (MonoBehaviour behaviour in scene.ToArray()) {
				if (!behaviour.started) {
					behaviour.started = true;
					// A Start that returns IEnumerator runs as a coroutine.
					if (behaviour.Call("Start") is IEnumerator routine) {
						behaviour.StartCoroutine(routine);
					}
				}
			}
			foreach (MonoBehaviour behaviour in scene.ToArray()) {
				behaviour.Call("Update");
			}
			List<Coroutine> resumed = waiting;
			waiting = new List<Coroutine>();
			resumed.ForEach(Run);
		}

		internal static void Unload() {
			scene.Clear();
			waiting.Clear();
		}

		/// <summary>
		/// As in the engine, Awake runs as soon as the behaviour is added.
		/// </summary>
		internal void Load() {
			scene.Add(this);
			Call("Awake");
		}

		private object Call(string name) => GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

		/// <summary>
		/// Runs the routine up to its first yield that must wait: a loaded WWW does not, a coroutine that has not ended
		/// waits for its end, anything else waits for the next frame.
		/// </summary>
		private static void Run(Coroutine coroutine) {
			if ((coroutine.routine.Current as Coroutine)?.done == false) {
				waiting.Add(coroutine);
				return;
			}
			while (coroutine.routine.MoveNext()) {
				if (!(coroutine.routine.Current is WWW)) {
					waiting.Add(coroutine);
					return;
				}
			}
			coroutine.done = true;
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine coroutine = new Coroutine { routine = routine };
			Run(coroutine);
			return coroutine;
		}

		public static void print(object message) {
			Debug.Log(message);
		}
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal bool done;
	}

	/// <summary>
	/// Loads at once: a plain path or a file URL from disk, anything else through WebClient. A failure leaves no bytes
	/// and its message in error.
	/// </summary>
	public class WWW : IDisposable {
		private readonly string url;
		public readonly byte[] bytes = new byte[0];
		public readonly string error;

		public WWW(string url) {
			this.url = url;
			try {
				bytes = url.StartsWith("http://") || url.StartsWith("https://") ? new WebClient().DownloadData(url) : File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
			} catch (Exception e) {
				error = e.Message;
			}
		}

		/// <summary>
		/// The size comes from the PNG header.
		/// </summary>
		public Texture2D texture => new Texture2D(BigEndian(16), BigEndian(20));

		private int BigEndian(int at) => bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];

		/// <summary>
		/// The length is the data size over the byte rate of the WAV header.
		/// </summary>
		public AudioClip GetAudioClip() => new AudioClip { name = url, length = BitConverter.ToInt32(bytes, 40) / (float)BitConverter.ToInt32(bytes, 28) };

		public void Dispose() {
		}
	}

	public class WaitForSecondsRealtime {
		public WaitForSecondsRealtime(float seconds) {
		}
	}

	public class Texture2D {
		public int width;
		public int height;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public struct Vector2 {
		public Vector2(float x, float y) {
		}
	}

	public struct Rect {
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) {
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite {
		public Rect rect;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect };
	}

	public class AudioClip {
		public string name;
		public float length;
	}

	/// <summary>
	/// Plays no sound: Play marks the clip as playing and logs it.
	/// </summary>
	public class AudioSource : Component {
		public AudioClip clip;
		public bool isPlaying;

		public void Play() {
			isPlaying = true;
			Debug.Log("Playing " + clip.name + " (" + clip.length + " s)");
		}
	}
}

namespace UnityEngine.UI {
	public class Button : MonoBehaviour {
		public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent {
			private Action listeners;

			public void AddListener(Action call) {
				listeners += call;
			}

			public void Invoke() {
				listeners?.Invoke();
			}
		}
	}

	public class Image : MonoBehaviour {
		public Sprite sprite;
	}

	public class Text : MonoBehaviour {
		public string text;
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		/// <summary>
		/// The build index last asked for, for the start to open; -1 when none is.
		/// </summary>
		public static int requested = -1;

		public static void LoadScene(int sceneBuildIndex) {
			MonoBehaviour.Unload();
			requested = sceneBuildIndex;
			Debug.Log("Scene " + sceneBuildIndex + " asked for");
		}
	}
}
