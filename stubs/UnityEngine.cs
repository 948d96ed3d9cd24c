// Stand-in for the Unity engine's scripting API (UnityEngine): only the members that the game's scripts, the
// example and the tests call. Engine.cs beside it is the player that runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool m_Destroyed;

		static bool IsNull(Object o) => o is null || o.m_Destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => base.GetHashCode();

		public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			var source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var clone = Engine.Clone(source, parent, map);
			clone.name = source.name + "(Clone)";
			Engine.AwakeTree(clone);
			return (T)map[original];
		}

		public static void Destroy(Object obj)
		{
			// Only whole objects are queued; destroying a component does nothing in this stub,
			// unlike Unity, which removes that component.
			if (obj is GameObject go)
			{
				Engine.s_ToDestroy.Add(go);
			}
		}

		public static T FindObjectOfType<T>() where T : Object =>
			Engine.SceneObjects().SelectMany(go => go.m_Components).OfType<T>().FirstOrDefault();
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool m_Active = true;
		internal bool m_Asset;
		internal readonly List<Component> m_Components = new List<Component>();

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.s_Objects.Add(this);
		}

		public Transform transform => (Transform)m_Components[0];
		public bool activeInHierarchy => m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			m_Active = value;
			Engine.AwakeTree(this);
		}

		/// <summary>
		/// Unity calls Awake on a new MonoBehaviour of an active object during AddComponent; this
		/// stub only adds it to the list.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			m_Components.Add(component);
			return component;
		}

		public T GetComponent<T>() => m_Components.OfType<T>().FirstOrDefault();

		public static GameObject Find(string name) => Engine.SceneObjects().FirstOrDefault(go => go.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine { m_Owner = this, m_Routine = routine };
			Engine.s_Coroutines.Add(coroutine);
			coroutine.MoveNext();
			return coroutine;
		}

		public void StopCoroutine(IEnumerator routine) => Engine.s_Coroutines.RemoveAll(c => c.m_Routine == routine);

		public void Invoke(string methodName, float time) => Engine.s_Invokes.Add((this, methodName, Time.time + time));
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		public Transform parent
		{
			get => m_Parent;
			// Reparenting keeps localPosition, so the world position can change, unlike assigning
			// parent in Unity, which keeps the world position.
			set
			{
				m_Parent?.m_Children.Remove(this);
				m_Parent = value;
				value?.m_Children.Add(this);
			}
		}

		public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

		public Vector3 position
		{
			// There is no rotation here: the world position is the parent's position plus its
			// lossy scale times localPosition, whereas Unity also applies rotation.
			get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
			set
			{
				if (parent == null)
				{
					localPosition = value;
					return;
				}
				Vector3 offset = value - parent.position, scale = parent.lossyScale;
				localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
			}
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal bool m_Done;
		object m_Wait;
		int m_Frame;
		float m_Until;

		internal void Step()
		{
			if (!m_Owner || !m_Owner.gameObject.activeInHierarchy)
			{
				Engine.s_Coroutines.Remove(this);
				return;
			}
			var waiting = m_Wait is WaitForSeconds ? Time.time < m_Until
				: m_Wait is Coroutine child ? !child.m_Done
				: Time.frameCount <= m_Frame;
			if (!waiting)
			{
				MoveNext();
			}
		}

		internal void MoveNext()
		{
			if (!m_Routine.MoveNext())
			{
				m_Done = true;
				Engine.s_Coroutines.Remove(this);
				return;
			}
			m_Wait = m_Routine.Current;
			m_Frame = Time.frameCount;
			if (m_Wait is WaitForSeconds wait)
			{
				m_Until = Time.time + wait.m_Seconds;
			}
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) => m_Seconds = seconds;
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		public static AsyncOperation LoadLevelAsync(int index)
		{
			Engine.s_PendingLoad = (index, new AsyncOperation());
			return Engine.s_PendingLoad.Value.operation;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Random
	{
		static readonly System.Random s_Random = new System.Random();
		public static float value => (float)s_Random.NextDouble();
		public static int Range(int min, int max) => s_Random.Next(min, max);
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
		/// <summary>
		/// For a negative t the remainder is negative and the result can be too, unlike Unity,
		/// which wraps t into 0 to 2·length first.
		/// </summary>
		public static float PingPong(float t, float length) => length - Math.Abs(t % (2 * length) - length);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		// Written so that t = 1 gives b exactly: tweens end on their end value.
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a * (1 - t) + b * t;
		/// <summary>
		/// Prints only x and y, where Unity's Vector3 prints all three components.
		/// </summary>
		public override string ToString() => $"({x:0.##}, {y:0.##})";
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1);
		/// <summary>
		/// Neither this nor Vector3.Lerp clamps t, unlike Unity's, which clamp it to the range 0 to
		/// 1.
		/// </summary>
		public static Color Lerp(Color from, Color to, float t) => new Color(
			from.r * (1 - t) + to.r * t, from.g * (1 - t) + to.g * t, from.b * (1 - t) + to.b * t, from.a * (1 - t) + to.a * t);
		public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
	}

	public class SpriteRenderer : Component
	{
		public Color color = Color.white;
		public string sortingLayerName = "Default";
	}

	/// <summary>A circle of the given radius: two that start to overlap send OnTriggerEnter2D.</summary>
	public class Collider2D : Behaviour
	{
		public float radius = 0.5f;
	}

	public class AudioClip : Object
	{
	}

	/// <summary>The speaker: a play prints the clip's name unless muted.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		/// <summary>
		/// Stays true after Play until Stop, unlike Unity, where it turns false when the clip ends.
		/// </summary>
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			PlayOneShot(clip);
		}

		public void Stop() => isPlaying = false;

		public void PlayOneShot(AudioClip sound)
		{
			if (!mute)
			{
				Console.WriteLine("~ " + sound.name);
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

	public class SerializeField : Attribute { }

	public class HideInInspector : Attribute { }

	public enum KeyCode { LeftArrow, RightArrow }

	public static class Input
	{
		internal static HashSet<KeyCode> s_Released = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);
	}

	/// <summary>Integers by key, written through to the file that Load names, or kept in memory.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> s_Values = new Dictionary<string, int>();
		static string s_Path;

		public static void Load(string path)
		{
			s_Path = path;
			s_Values.Clear();
			if (File.Exists(path))
			{
				foreach (var line in File.ReadAllLines(path).Select(l => l.Split('=')))
				{
					s_Values[line[0]] = int.Parse(line[1]);
				}
			}
		}

		public static bool HasKey(string key) => s_Values.ContainsKey(key);
		public static int GetInt(string key) => s_Values.TryGetValue(key, out var value) ? value : 0;

		public static void SetInt(string key, int value)
		{
			s_Values[key] = value;
			if (s_Path != null)
			{
				File.WriteAllLines(s_Path, s_Values.Select(p => p.Key + "=" + p.Value));
			}
		}

		internal static void Clear()
		{
			s_Path = null;
			s_Values.Clear();
		}
	}

	public static class Social
	{
		public static ISocialPlatform Active;
		public static ILocalUser localUser => Active.localUser;
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>The build settings: one scene builder per build index, set by the program that runs the game.</summary>
	public static class SceneManager
	{
		public static Action[] s_BuildScenes = new Action[0];
	}
}
