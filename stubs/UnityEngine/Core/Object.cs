// Stand-in for Unity's UnityEngine.Object (not the real engine): names, ids, destruction and the "destroyed equals null" rule.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		#region Private fields

		private static int _nextInstanceId;

		private int _instanceId = ++_nextInstanceId;
		private string _name = string.Empty;

		internal bool Destroyed;

		#endregion

		#region Properties

		public virtual string name
		{
			get => _name;
			set => _name = value ?? string.Empty;
		}

		public HideFlags hideFlags { get; set; }

		#endregion

		#region Identity

		public int GetInstanceID() => _instanceId;

		internal static bool IsNull(Object obj) => ReferenceEquals(obj, null) || obj.Destroyed;

		public static implicit operator bool(Object exists) => !IsNull(exists);

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x);
			bool yNull = IsNull(y);
			return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) => !(x == y);

		public override bool Equals(object other) => other is Object obj ? this == obj : other == null && IsNull(this);

		public override int GetHashCode() => _instanceId;

		public override string ToString() => $"{name} ({GetType().FullName})";

		internal Object CloneShallow()
		{
			var copy = (Object)MemberwiseClone();
			copy._instanceId = ++_nextInstanceId;
			copy.Destroyed = false;
			return copy;
		}

		#endregion

		#region Destruction

		public static void Destroy(Object obj) => Destroy(obj, 0f);

		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj))
				EngineLoop.QueueDestroy(obj, Time.time + Math.Max(0f, t));
		}

		public static void DestroyImmediate(Object obj) => EngineLoop.DestroyNow(obj);

		/// <summary>
		/// The flag is ignored in this stub and both overloads destroy at once, while Unity refuses
		/// to destroy assets unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => EngineLoop.DestroyNow(obj);

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Any object here moves its whole root hierarchy, while Unity only applies this to
			// root objects and warns for others.
			if (!IsNull(go) && go.InScene)
				SceneManagement.SceneManager.MoveToDontDestroyOnLoad(go.transform.root.gameObject);
		}

		#endregion

		#region Instantiate

		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false, null);

		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, false, null);

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Instantiate(original, parent, worldPositionStays, null);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Instantiate(original, null, true, (position, rotation));

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, true, (position, rotation));

		public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false, null);

		public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false, null);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, null, true, (position, rotation));

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Instantiate(original, parent, true, (position, rotation));

		#endregion

		#region Find

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

		public static Object FindObjectOfType(Type type)
		{
			Object found = FindAll(type, false).FirstOrDefault();
			if (found != null)
				return found;
			// When nothing matches, this stub may create a blank scene object of the type, while
			// Unity simply returns null.
			return BlankContent.CanCreate(type) ? BlankContent.CreateSceneObject(type) : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object => FindAll(typeof(T), false).Cast<T>().ToArray();

		public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => FindAll(typeof(T), includeInactive).Cast<T>().ToArray();

		public static Object[] FindObjectsOfType(Type type) => FindAll(type, false).ToArray();

		internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
		{
			foreach (GameObject go in EngineLoop.GameObjects.ToArray())
			{
				if (go.Destroyed || !(includeInactive || go.activeInHierarchy))
					continue;
				if (type.IsInstanceOfType(go))
				{
					yield return go;
					continue;
				}
				foreach (Component component in go.Components.ToArray())
				{
					if (!component.Destroyed && type.IsInstanceOfType(component))
						yield return component;
				}
			}
		}

		#endregion
	}
}
