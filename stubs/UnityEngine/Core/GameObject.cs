// Stand-in for Unity's UnityEngine.GameObject (not the real engine): components, activity, tags, scene membership.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		#region Internal state

		internal readonly List<Component> Components = new List<Component>();
		internal SceneData SceneData;
		internal bool IsBlank;
		internal int BlankDepth;

		private bool _activeSelf = true;
		private Transform _transform;

		#endregion

		#region Constructors

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, SceneManager.ActiveSceneData, false)
		{
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type type in components)
				AddComponent(type);
		}

		internal GameObject(string name, SceneData scene, bool useRectTransform)
		{
			this.name = name;
			_transform = useRectTransform ? new RectTransform() : new Transform();
			_transform.AttachTo(this);
			Components.Add(_transform);
			SceneData = scene;
			if (scene != null)
				EngineLoop.GameObjects.Add(this);
		}

		#endregion

		#region Properties

		public Transform transform => _transform;

		public GameObject gameObject => this;

		public bool activeSelf => _activeSelf;

		public bool activeInHierarchy => _activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Any string is accepted here, while Unity throws when the tag being set is not defined in
		/// the Tag Manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public int layer { get; set; }

		public bool isStatic { get; set; }

		public Scene scene => new Scene(SceneData);

		internal bool InScene => SceneData != null;

		#endregion

		#region Activity

		public void SetActive(bool value)
		{
			if (_activeSelf == value)
				return;
			_activeSelf = value;
			if (!InScene)
				return;
			foreach (MonoBehaviour behaviour in _transform.SelfAndDescendants().SelectMany(t => t.gameObject.Components).OfType<MonoBehaviour>().ToArray())
			{
				behaviour.RefreshState();
				if (!behaviour.gameObject.activeInHierarchy)
					behaviour.StopAllCoroutines();
			}
		}

		public bool CompareTag(string tag) => this.tag == tag;

		#endregion

		#region Components

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType) => AddComponentInternal(componentType, BlankDepth);

		internal Component AddComponentInternal(Type componentType, int depth)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
				throw new ArgumentException($"AddComponent asking for invalid type '{componentType}'");
			// Asking for a plain Transform hands back the existing one here, while Unity adds no
			// second Transform and returns null.
			if (typeof(Transform).IsAssignableFrom(componentType))
				return componentType == typeof(RectTransform) ? UseRectTransform() : _transform;

			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
				{
					if (required != null && GetComponent(required) == null && !required.IsAbstract)
						AddComponentInternal(required, depth);
				}
			}

			var component = (Component)Activator.CreateInstance(componentType, true);
			component.AttachTo(this);
			Components.Add(component);
			EngineLoop.ComponentVersion++;
			BlankContent.FillFields(component, this, depth);
			EngineLoop.RaiseComponentAdded(component);
			if (InScene && component is MonoBehaviour behaviour && !Destroyed)
				behaviour.Register();
			return component;
		}

		private RectTransform UseRectTransform()
		{
			if (_transform is RectTransform rect)
				return rect;
			rect = new RectTransform();
			rect.AttachTo(this);
			rect.CopyFrom(_transform);
			_transform.ReplaceWith(rect);
			Components[Components.IndexOf(_transform)] = rect;
			_transform.Destroyed = true;
			_transform = rect;
			return rect;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			foreach (Component component in Components)
			{
				if (!component.Destroyed && type.IsInstanceOfType(component))
					return component;
			}
			// On a blank object, a missing component of a creatable type is added and returned
			// here, unlike Unity, which returns null when none is attached; GetComponentInChildren
			// and GetComponentInParent fall back to this too.
			return IsBlank && BlankContent.CanCreate(type) && !Destroyed ? AddComponentInternal(type, BlankDepth) : null;
		}

		public bool TryGetComponent<T>(out T component)
		{
			component = Components.Where(c => !c.Destroyed).OfType<T>().FirstOrDefault();
			return component != null;
		}

		public T[] GetComponents<T>() => Components.Where(c => !c.Destroyed).OfType<T>().ToArray();

		public Component[] GetComponents(Type type) => Components.Where(c => !c.Destroyed && type.IsInstanceOfType(c)).ToArray();

		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

		public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			Component found = ComponentsInChildren(type, includeInactive).FirstOrDefault();
			return found ?? (IsBlank ? GetComponent(type) : null);
		}

		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

		public T[] GetComponentsInChildren<T>(bool includeInactive) => ComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();

		public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = _transform; t != null; t = t.parent)
			{
				Component found = t.gameObject.Components.FirstOrDefault(c => !c.Destroyed && type.IsInstanceOfType(c));
				if (found != null)
					return found;
			}
			return IsBlank ? GetComponent(type) : null;
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var result = new List<T>();
			for (Transform t = _transform; t != null; t = t.parent)
			{
				if (includeInactive || t.gameObject.activeInHierarchy)
					result.AddRange(t.gameObject.GetComponents<T>());
			}
			return result.ToArray();
		}

		private IEnumerable<Component> ComponentsInChildren(Type type, bool includeInactive)
		{
			foreach (Transform t in _transform.SelfAndDescendants())
			{
				if (!includeInactive && !t.gameObject.activeInHierarchy)
					continue;
				foreach (Component component in t.gameObject.Components.ToArray())
				{
					if (!component.Destroyed && type.IsInstanceOfType(component))
						yield return component;
				}
			}
		}

		#endregion

		#region Messages

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);

		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (MonoBehaviour behaviour in Components.OfType<MonoBehaviour>().ToArray())
				{
					if (!behaviour.Destroyed && MessageCache.Send(behaviour, methodName, value))
						received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError($"SendMessage {methodName} has no receiver!");
		}

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// The options argument is ignored and no error is logged when nothing receives the
			// message, unlike Unity, which logs one for RequireReceiver.
			foreach (Transform t in _transform.SelfAndDescendants().ToArray())
				t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		#endregion

		#region Find

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject go in EngineLoop.GameObjects.ToArray())
			{
				if (go.Destroyed || !go.activeInHierarchy)
					continue;
				if (parts.Length == 1 && go.name == name)
					return go;
				if (parts.Length == 2 && go._transform.parent == null && go.name == parts[0])
				{
					Transform child = go._transform.Find(parts[1]);
					if (child != null && child.gameObject.activeInHierarchy)
						return child.gameObject;
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineLoop.GameObjects.Where(go => !go.Destroyed && go.activeInHierarchy && go.tag == tag).ToArray();
		}

		#endregion
	}
}
