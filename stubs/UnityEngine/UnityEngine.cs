// A plain stand-in for the Unity engine, which is not on these machines and is not rebuilt. It holds
// only the members this project calls. Its Player plays the scene one frame at a time on typed
// commands and prints what OnGUI draws as lines of text instead of drawing it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}

	public struct Color {
		public float r, g, b, a;
		public static Color blue = new Color { b = 1, a = 1 }, clear = new Color();
	}

	public class Object {
		/// <summary>
		/// Unity delays destruction until after the current Update loop and also destroys
		/// components passed to it; this stub removes a GameObject from the scene at once and
		/// ignores any other object.
		/// </summary>
		public static void Destroy(Object obj) {
			if (obj is GameObject gameObject) Player.objects.Remove(gameObject);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
	}

	public class Transform {
		public Vector3 position;
	}

	public class MonoBehaviour : Component {
		internal bool started;
		/// <summary>
		/// Unity counts these times on its game clock; here they fall due only when a wait command
		/// advances Player.clock.
		/// </summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Player.timers.Add(new Player.Timer { behaviour = this, method = methodName, due = Player.clock + time, rate = repeatRate });
		}
	}

	public enum PrimitiveType { Cube }

	public class Mesh {
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class GameObject : Object {
		public string name, tag = "Untagged";
		public Transform transform = new Transform();
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			Player.objects.Add(this);
		}
		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public static GameObject Find(string name) => Player.objects.FirstOrDefault(o => o.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Player.objects.Where(o => o.tag == tag).ToArray();

		// A unit cube: its 8 corners and 12 triangles.
		public static GameObject CreatePrimitive(PrimitiveType type) {
			// Unity's primitive cube also gets a renderer and a box collider; this stub gives it a
			// MeshFilter alone.
			GameObject cube = new GameObject(type.ToString());
			cube.AddComponent<MeshFilter>().mesh = new Mesh {
				vertices = Enumerable.Range(0, 8).Select(i => new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2) - 0.5f)).ToArray(),
				triangles = new[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 }
			};
			return cube;
		}
	}

	public class GUIStyle {
		public int fontSize;
		public GUIStyle() {}
		public GUIStyle(GUIStyle other) { fontSize = other.fontSize; }
	}

	public class GUISkin {
		public GUIStyle label = new GUIStyle(), box = new GUIStyle();
	}

	public class GUILayoutOption {}

	public static class GUI {
		public static GUISkin skin = new GUISkin();
		public static Color backgroundColor;
		public static void Label(Rect position, string text, GUIStyle style) => Player.Draw(text, text, false);
	}

	// Layout elements are stacked one row under the other; the spacing ones draw nothing.
	public static class GUILayout {
		public static void BeginArea(Rect screenRect) {}
		public static void EndArea() {}
		public static void BeginHorizontal() {}
		public static void EndHorizontal() {}
		public static void BeginVertical(GUIStyle style = null) {}
		public static void EndVertical() {}
		public static void FlexibleSpace() {}
		public static void Space(float pixels) {}
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
		public static void EndScrollView() {}
		public static GUILayoutOption Width(float width) => new GUILayoutOption();
		public static GUILayoutOption ExpandWidth(bool expand) => new GUILayoutOption();
		public static void Box(string text) => Player.Draw(text, "[" + text + "]", true);
		public static void Label(string text, GUIStyle style = null, params GUILayoutOption[] options) => Player.Draw(text, style == GUI.skin.box ? "[" + text + "]" : text, true);
		public static bool Button(string text) {
			Player.Draw(text, "(" + text + ")", true);
			return Player.verb == "click" && Player.arg == text;
		}
		public static string TextField(string text, int maxLength) {
			if (Player.verb == "type") text = Player.arg.Length > maxLength ? Player.arg.Substring(0, maxLength) : Player.arg;
			Player.Draw(text, "_" + text + "_", true);
			return text;
		}
	}

	public static class GUILayoutUtility {
		public static Rect GetLastRect() => Player.lastRect;
	}

	public enum EventType { Repaint, MouseDown }

	public class Event {
		public static Event current = new Event();
		public EventType type;
		public Vector2 mousePosition;
	}

	public enum KeyCode { Escape, F10 }

	public static class Input {
		public static bool GetKeyUp(KeyCode key) => Player.verb == "key" && Player.arg == key.ToString();
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 800 by 600 here, where Unity reports the real size of the window.
		/// </summary>
		public static int width = 800, height = 600;
	}

	public static class Application {
		/// <summary>
		/// Unity loads the scene with the given build index; this stub ignores the index and
		/// reloads its one scene after the current frame's OnGUI calls.
		/// </summary>
		public static void LoadLevel(int index) => Player.reload = true;
		public static void Quit() => Player.quit = true;
	}

	// Plays the scene as Unity would, one frame a command: due timers, Start, Update, then OnGUI.
	public static class Player {
		internal class Timer { public MonoBehaviour behaviour; public string method; public float due, rate; }
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Timer> timers = new List<Timer>();
		internal static float clock;
		internal static string verb = "", arg = "";
		internal static bool reload, quit;
		internal static Rect lastRect;
		static Action scene;
		static List<string> texts = new List<string>(), lines = new List<string>();

		public static void Load(Action scene) {
			Player.scene = scene;
			objects.Clear();
			timers.Clear();
			scene();
		}

		// Plays one frame with the command as its input, then one with none, and returns its screen.
		public static string Frame(string command) {
			Play(command);
			return Play("");
		}

		public static void Run(Action scene) {
			Load(scene);
			Console.WriteLine(Frame(""));
			for (string line; !quit && (line = Console.ReadLine()) != null;) {
				Console.WriteLine("----");
				Console.WriteLine(Frame(line));
			}
		}

		static string Play(string command) {
			string[] words = command.Split(' ', 2);
			verb = words[0];
			arg = words.Length > 1 ? words[1] : "";
			// hover and click put the pointer on the row that showed its text in the last screen; a
			// click also makes the frame's event a mouse press.
			int row = verb == "hover" || verb == "click" ? texts.IndexOf(arg) : -1;
			Event.current.type = verb == "click" ? EventType.MouseDown : EventType.Repaint;
			Event.current.mousePosition = new Vector2(1, row < 0 ? -1 : row * 20 + 10);
			if (verb == "wait") clock += float.Parse(arg, CultureInfo.InvariantCulture);
			if (verb == "cube") {
				float[] p = arg.Split(' ').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
				GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
				cube.tag = "Cubes";
				cube.transform.position = new Vector3(p[0], p[1], p[2]);
			}
			foreach (Timer timer in timers.ToArray()) {
				for (; timer.due <= clock; timer.due += timer.rate) Call(timer.behaviour, timer.method);
			}
			MonoBehaviour[] behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
			foreach (MonoBehaviour b in behaviours.Where(b => !b.started)) {
				b.started = true;
				Call(b, "Start");
			}
			foreach (MonoBehaviour b in behaviours) Call(b, "Update");
			texts.Clear();
			lines.Clear();
			foreach (MonoBehaviour b in behaviours) Call(b, "OnGUI");
			if (reload) {
				reload = false;
				Load(scene);
			}
			return string.Join("\n", lines);
		}

		internal static void Draw(string text, string line, bool layout) {
			if (layout) lastRect = new Rect(0, lines.Count * 20, Screen.width, 20);
			texts.Add(text);
			lines.Add(line);
		}

		// As in Unity, an exception in a script is logged and the scene plays on.
		static void Call(MonoBehaviour behaviour, string method) {
			try {
				behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
		}
	}
}
