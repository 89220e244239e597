// Stand-in for the Unity engine, which can't be had here: the types and members that the
// scripts in src/ call, plus a few host calls (Host) with which the example and the tests play
// the engine's part. It runs the scripts for real, but it is no engine: no rendering, no physics
// simulation (triggers and collisions are sent by the host) and no navmesh.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public enum KeyCode { Escape }
	public enum PlayMode { StopSameLayer }

	public class Object {
		public virtual string name { get; set; }

		/// <summary>
		/// Only null counts as false here; in Unity a destroyed object also tests false.
		/// </summary>
		public static implicit operator bool(Object o){
			return o != null;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf = true;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name){
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			Host.Call(c, "Awake", null);
			return c;
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value){
			activeSelf = value;
		}

		public static GameObject Find(string name){
			return Host.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
		}

		public void SendMessage(string methodName, object value = null){
			bool received = false;
			foreach(Component c in components.ToArray()){
				received |= Host.Call(c, methodName, value);
			}
			if(!received){
				Debug.Log("SendMessage " + methodName + " has no receiver!");
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public static void print(object message){
			Console.WriteLine(message);
		}

		public void StartCoroutine(IEnumerator routine){
			Host.Resume(this, routine);
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 forward;

		/// <summary>
		/// The raw offset is stored in forward, so forward is no unit vector here as it is in
		/// Unity, and no rotation is kept.
		/// </summary>
		public void LookAt(Vector3 target){
			forward = target - position;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z){
			this.x = x; this.y = y; this.z = z;
		}

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator -(Vector3 a, Vector3 b){
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b){
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator *(Vector3 a, float f){
			return new Vector3(a.x * f, a.y * f, a.z * f);
		}

		public static float Distance(Vector3 a, Vector3 b){
			return (a - b).magnitude;
		}
	}

	public struct Color {
		public static Color red;
	}

	public static class Debug {
		public static void Log(object message){
			Console.WriteLine(message);
		}

		/// <summary>
		/// Empty here; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color){
		}
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in memory for the process, unlike Unity, which saves them between runs.
		/// </summary>
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key){
			int value;
			return ints.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt(string key, int value){
			ints[key] = value;
		}

		public static void DeleteAll(){
			ints.Clear();
		}
	}

	public static class Input {
		public static bool GetKeyDown(KeyCode key){
			return Host.keys.Contains(key) && !Host.keysLastFrame.Contains(key);
		}
	}

	public static class Time {
		public static float timeScale = 1;
		/// <summary>
		/// A fixed step scaled by timeScale, where Unity measures the real time since the last
		/// frame.
		/// </summary>
		public static float deltaTime { get { return Host.step * timeScale; } }
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(string name){
			int index = Host.scenes.FindIndex(s => s.Item1 == name);
			if(index < 0){
				Debug.Log("Level '" + name + "' couldn't be loaded because it is not in the build settings.");
			} else {
				LoadLevel(index);
			}
		}

		public static void LoadLevel(int index){
			Host.pendingLevel = index;
		}

		/// <summary>
		/// Only records the request, where Unity ends the player.
		/// </summary>
		public static void Quit(){
			Host.quitAsked = true;
			Debug.Log("Application.Quit");
		}

		/// <summary>
		/// Only records and logs the URL, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url){
			Host.openedURL = url;
			Debug.Log("Application.OpenURL " + url);
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip lastPlayed;
		public bool isPlaying { get; private set; }

		public void Play(){
			isPlaying = true;
		}

		public void Stop(){
			isPlaying = false;
		}

		/// <summary>
		/// Only records the clip and ignores the volume, where Unity plays the clip.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volume = 1f){
			lastPlayed = clip;
		}
	}

	public class Renderer : Behaviour {
	}

	public class Collider : Component {
	}

	public class Collision {
		public GameObject gameObject;
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		/// <summary>
		/// Each collider is a sphere of radius 0.5 around its object's position.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask){
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			Vector3 d = direction * (1f / direction.magnitude);
			foreach(GameObject o in Host.objects.Where(o => o.activeSelf && (layerMask & 1 << o.layer) != 0)){
				Collider c = o.GetComponent<Collider>();
				Vector3 to = o.transform.position - origin;
				float along = to.x * d.x + to.y * d.y + to.z * d.z;
				float miss = to.magnitude * to.magnitude - along * along;
				if(!c || along < 0 || miss > 0.25f) continue;
				float hit = along - (float)Math.Sqrt(0.25f - miss);
				if(hit <= nearest){
					nearest = hit;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider;
		}
	}

	public class NavMeshAgent : Behaviour {
		public float speed, acceleration, stoppingDistance;
		public Vector3? destination;

		public void SetDestination(Vector3 target){
			destination = target;
		}

		/// <summary>
		/// Walks straight toward the destination and stops stoppingDistance short. Acceleration and
		/// obstacles play no part, unlike Unity's navmesh paths.
		/// </summary>
		internal void Move(){
			if(destination == null) return;
			Vector3 to = destination.Value - transform.position;
			float step = Math.Min(speed * Time.deltaTime, to.magnitude - stoppingDistance);
			if(step > 0){
				transform.position = transform.position + to * (step / to.magnitude);
			}
		}
	}

	public class AnimationClip : Object {
	}

	public class AnimationState {
		public AnimationClip clip;
	}

	public class Animation : Behaviour {
		public AnimationClip clip;
		public string playing;
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		/// <summary>
		/// An unknown name throws KeyNotFoundException here, where Unity gives null.
		/// </summary>
		public AnimationState this[string name] { get { return states[name]; } }

		public void AddClip(AnimationClip clip, string name){
			states[name] = new AnimationState { clip = clip };
		}

		/// <summary>
		/// Only records the name; the fade length and mode are ignored.
		/// </summary>
		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer){
			playing = animation;
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds){
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// The host's side, not Unity's API: the scenes in build order, the keys held down, what
	/// Quit and OpenURL were asked, and the frame loop.
	/// </summary>
	public static class Host {
		public static float step = 1f / 60;
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> keysLastFrame = new HashSet<KeyCode>();
		public static bool quitAsked;
		public static string openedURL;
		internal static List<Tuple<string, Action>> scenes = new List<Tuple<string, Action>>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static int pendingLevel = -1;
		static float time;
		static List<Tuple<MonoBehaviour, IEnumerator, float>> routines = new List<Tuple<MonoBehaviour, IEnumerator, float>>();

		/// <summary>
		/// Takes the scenes in build order and loads the first one at once.
		/// </summary>
		public static void Begin(params Tuple<string, Action>[] buildOrder){
			scenes = buildOrder.ToList();
			keys.Clear();
			keysLastFrame.Clear();
			quitAsked = false;
			openedURL = null;
			Time.timeScale = 1;
			pendingLevel = 0;
			Frame();
		}

		public static void Frame(){
			if(pendingLevel >= 0){
				objects.Clear();
				routines.Clear();
				Application.loadedLevel = pendingLevel;
				Application.loadedLevelName = scenes[pendingLevel].Item1;
				pendingLevel = -1;
				scenes[Application.loadedLevel].Item2();
			}
			time += Time.deltaTime;
			MonoBehaviour[] behaviours = objects.Where(o => o.activeSelf).SelectMany(o => o.components)
				.OfType<MonoBehaviour>().Where(b => b.enabled).ToArray();
			foreach(MonoBehaviour b in behaviours.Where(b => !b.started)){
				b.started = true;
				Call(b, "Start", null);
			}
			foreach(MonoBehaviour b in behaviours){
				Call(b, "Update", null);
			}
			foreach(NavMeshAgent agent in objects.Where(o => o.activeSelf).Select(o => o.GetComponent<NavMeshAgent>())){
				if(agent && agent.enabled) agent.Move();
			}
			var due = routines.Where(r => r.Item3 <= time).ToList();
			routines = routines.Except(due).ToList();
			foreach(var r in due){
				Resume(r.Item1, r.Item2);
			}
			keysLastFrame = new HashSet<KeyCode>(keys);
		}

		public static void Frames(int count){
			for(int i = 0; i < count; i++) Frame();
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine){
			if(routine.MoveNext()){
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				routines.Add(Tuple.Create(owner, routine, time + (wait == null ? 0 : wait.seconds)));
			}
		}

		/// <summary>
		/// Calls the method of that name, public or private, as Unity calls its messages.
		/// </summary>
		internal static bool Call(object target, string methodName, object value){
			MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(m == null) return false;
			m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
			return true;
		}
	}
}

namespace UnityEngine.UI {

	public class Toggle : Behaviour {
		public bool isOn;
	}

	public class Button : Behaviour {
		public bool interactable = true;
	}
}
