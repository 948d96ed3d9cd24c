// Stand-in for the Unity player: it loads the scenes of the build settings, runs the frames (the scripts' messages,
// coroutines, invokes, tweens, 2D triggers and destroys), and stands in for the keyboard, the touch screen (Tap) and
// the display (Look).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<(MonoBehaviour owner, string method, float time)> s_Invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly HashSet<GameObject> s_ToDestroy = new HashSet<GameObject>();
		internal static (int index, AsyncOperation operation)? s_PendingLoad;
		static readonly HashSet<(Collider2D, Collider2D)> s_Touching = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>A new phone: no scene, no saved data, time at zero, the stand-ins as they ship.</summary>
		public static void Reset()
		{
			LoadScene(-1);
			Time.time = 0;
			Time.frameCount = 0;
			PlayerPrefs.Clear();
			AppStore.s_Bought.Clear();
			AdNetwork.s_RewardedLoaded = AdNetwork.s_RewardedWatched = true;
			AdNetwork.s_InterstitialsShown = 0;
		}

		/// <summary>Unloads the running scene and builds the one of that build index; -1 builds none.</summary>
		public static void LoadScene(int index)
		{
			foreach (var go in s_Objects.ToList())
			{
				Kill(go);
			}
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_ToDestroy.Clear();
			s_Touching.Clear();
			DG.Tweening.DOTween.s_Tweens.Clear();
			if (index < 0)
			{
				return;
			}
			SceneManager.s_BuildScenes[index]();
			foreach (var go in s_Objects.Where(go => go.transform.parent == null).ToList())
			{
				AwakeTree(go);
			}
		}

		/// <summary>One frame of the given length.</summary>
		public static void Step(float deltaTime)
		{
			Time.frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			(Input.s_Up, Input.s_Released) = (Input.s_Released, new HashSet<KeyCode>());

			var behaviours = SceneObjects().SelectMany(go => go.m_Components).OfType<MonoBehaviour>().ToList();
			foreach (var behaviour in behaviours.Where(b => !b.m_Started))
			{
				if (Runs(behaviour))
				{
					behaviour.m_Started = true;
					Send(behaviour, "Start");
				}
			}
			foreach (var behaviour in behaviours.Where(b => b.m_Started && Runs(b)))
			{
				Send(behaviour, "Update");
			}
			foreach (var coroutine in s_Coroutines.ToList())
			{
				coroutine.Step();
			}
			foreach (var invoke in s_Invokes.Where(i => i.time <= Time.time).ToList())
			{
				s_Invokes.Remove(invoke);
				if (invoke.owner)
				{
					Send(invoke.owner, invoke.method);
				}
			}
			DG.Tweening.DOTween.Update(deltaTime);
			Triggers();
			foreach (var go in s_ToDestroy.ToList())
			{
				Kill(go);
			}
			s_ToDestroy.Clear();
			if (s_PendingLoad is var (index, operation))
			{
				s_PendingLoad = null;
				LoadScene(index);
				operation.isDone = true;
			}
		}

		public static void ReleaseKey(KeyCode key) => Input.s_Released.Add(key);

		/// <summary>Touches the active object of that name: pointer down, pointer up, then the click.</summary>
		public static bool Tap(string name)
		{
			var go = GameObject.Find(name);
			if (go == null)
			{
				return false;
			}
			var data = new PointerEventData();
			go.m_Components.OfType<IPointerDownHandler>().ToList().ForEach(h => h.OnPointerDown(data));
			go.m_Components.OfType<IPointerUpHandler>().ToList().ForEach(h => h.OnPointerUp(data));
			go.m_Components.OfType<IPointerClickHandler>().ToList().ForEach(h => h.OnPointerClick(data));
			return true;
		}

		/// <summary>What the screen shows: texts, bars, what can be tapped, and where each sprite is.</summary>
		public static string Look()
		{
			var screen = new StringBuilder();
			foreach (var go in SceneObjects())
			{
				foreach (var component in go.m_Components)
				{
					if (component is UI.Text text && text.text != "")
					{
						screen.AppendLine($"{go.name}: {text.text}");
					}
					else if (component is UI.Image image)
					{
						screen.AppendLine($"{go.name}: {image.fillAmount:P0}");
					}
					else if (component is IPointerClickHandler && !(component is Behaviour { enabled: false }))
					{
						screen.AppendLine($"[{go.name}]");
					}
					else if (component is SpriteRenderer sprite)
					{
						var tint = sprite.color.Equals(Color.white) ? "" : " " + sprite.color;
						screen.AppendLine($"{go.name} at {go.transform.position}{tint}");
					}
				}
			}
			return screen.ToString();
		}

		/// <summary>Makes a built object a prefab: never awoken, updated or found, only cloned.</summary>
		public static void MakeAsset(GameObject go)
		{
			go.m_Asset = true;
			go.transform.m_Children.ForEach(child => MakeAsset(child.gameObject));
		}

		internal static IEnumerable<GameObject> SceneObjects() =>
			s_Objects.Where(go => !go.m_Asset && !go.m_Destroyed && go.activeInHierarchy);

		internal static void AwakeTree(GameObject go)
		{
			if (go.m_Asset || go.m_Destroyed || !go.activeInHierarchy)
			{
				return;
			}
			foreach (var behaviour in go.m_Components.OfType<MonoBehaviour>().Where(b => !b.m_Awoken).ToList())
			{
				behaviour.m_Awoken = true;
				Send(behaviour, "Awake");
			}
			go.transform.m_Children.ToList().ForEach(child => AwakeTree(child.gameObject));
		}

		/// <summary>Copies the hierarchy; what the Inspector would keep (public and [SerializeField] fields) is copied,
		/// and references to parts of the original point at the clone's parts.</summary>
		internal static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = CloneTree(source, parent, map);
			foreach (var (original, twin) in map.Where(p => p.Key is Component && !(p.Key is Transform)))
			{
				CopyFields(original, twin, map);
			}
			return copy;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, m_Active = source.m_Active };
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (var component in source.m_Components.Skip(1))
			{
				var twin = (Component)Activator.CreateInstance(component.GetType());
				twin.gameObject = copy;
				copy.m_Components.Add(twin);
				map[component] = twin;
			}
			source.transform.m_Children.ForEach(child => CloneTree(child.gameObject, copy.transform, map));
			return copy;
		}

		static void CopyFields(Object original, Object twin, Dictionary<Object, Object> map)
		{
			for (var type = original.GetType(); type != typeof(Component); type = type.BaseType)
			{
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly && !typeof(Delegate).IsAssignableFrom(field.FieldType))
					{
						field.SetValue(twin, Remap(field.GetValue(original), map));
					}
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
			{
				return map.TryGetValue(o, out var twin) ? twin : o;
			}
			if (value is Array array)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(Remap(array.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is System.Collections.IList list)
			{
				var copy = (System.Collections.IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list)
				{
					copy.Add(Remap(item, map));
				}
				return copy;
			}
			// Plain serializable objects, such as StoreItem entries in a list, stay shared with
			// the original here, whereas Unity's Instantiate gives the clone its own copies.
			return value;
		}

		static bool Runs(Behaviour behaviour) => behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

		static void Kill(GameObject go)
		{
			// Destroying sends no OnDisable or OnDestroy here, while Unity calls both on the
			// scripts of a destroyed object.
			go.m_Destroyed = true;
			go.m_Components.ForEach(c => c.m_Destroyed = true);
			go.transform.m_Children.ForEach(child => Kill(child.gameObject));
			s_Objects.Remove(go);
		}

		static void Triggers()
		{
			// Every pair of enabled Collider2D counts, and a pair that parts sends nothing. Unity
			// raises trigger messages only when one collider is a trigger and one side has a
			// Rigidbody2D, and sends OnTriggerExit2D when they part.
			var colliders = SceneObjects().SelectMany(go => go.m_Components).OfType<Collider2D>().Where(c => c.enabled).ToList();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					var (a, b) = (colliders[i], colliders[j]);
					Vector3 gap = a.transform.position - b.transform.position;
					var touching = gap.x * gap.x + gap.y * gap.y < (a.radius + b.radius) * (a.radius + b.radius);
					if (!touching)
					{
						s_Touching.Remove((a, b));
					}
					else if (s_Touching.Add((a, b)))
					{
						a.gameObject.m_Components.OfType<MonoBehaviour>().ToList().ForEach(m => Send(m, "OnTriggerEnter2D", b));
						b.gameObject.m_Components.OfType<MonoBehaviour>().ToList().ForEach(m => Send(m, "OnTriggerEnter2D", a));
					}
				}
			}
		}

		/// <summary>Calls a script's message by name, at any visibility, as Unity does.</summary>
		static void Send(MonoBehaviour target, string message, params object[] args)
		{
			var method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				method?.Invoke(target, method.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				// A script's exception goes out of Step and ends the frame loop, whereas Unity
				// logs it and carries on with the frame.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}
