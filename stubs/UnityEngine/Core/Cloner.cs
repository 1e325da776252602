// Part of the Unity stand-in (not the real engine): Object.Instantiate, copying a hierarchy and its serialized fields the way Unity's clone does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Cloner
	{
		private static readonly object Skip = new object();

		public static Object Instantiate(Object original, Transform parent, bool worldPositionStays, (Vector3 position, Quaternion rotation)? placement)
		{
			if (Object.IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = original.CloneShallow();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			var map = new Dictionary<Object, Object>();
			SceneData scene = parent != null ? parent.gameObject.SceneData : SceneManager.ActiveSceneData;
			GameObject clone = CloneHierarchy(source, scene ?? SceneManager.ActiveSceneData, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component component && !(component is Transform))
					CopyFields(component, pair.Value, map, 0);
			}

			if (placement.HasValue)
			{
				clone.transform.SetParent(parent, false);
				clone.transform.position = placement.Value.position;
				clone.transform.rotation = placement.Value.rotation;
			}
			else
			{
				clone.transform.position = source.transform.position;
				clone.transform.rotation = source.transform.rotation;
				if (parent != null)
				{
					if (!worldPositionStays)
						clone.transform.CopyFrom(source.transform);
					clone.transform.SetParent(parent, worldPositionStays);
				}
			}

			if (clone.InScene)
			{
				foreach (Transform t in clone.transform.SelfAndDescendants())
				{
					foreach (Component component in t.gameObject.Components.ToArray())
						(component as MonoBehaviour)?.Register();
				}
			}
			return map[original];
		}

		private static GameObject CloneHierarchy(GameObject source, SceneData scene, Dictionary<Object, Object> map)
		{
			var clone = new GameObject(source.name, scene, source.transform is RectTransform)
			{
				IsBlank = source.IsBlank,
				BlankDepth = source.BlankDepth,
				tag = source.tag,
				layer = source.layer
			};
			clone.SetActive(source.activeSelf);
			clone.transform.CopyFrom(source.transform);
			map[source] = clone;
			map[source.transform] = clone.transform;
			foreach (Component component in source.Components)
			{
				if (component is Transform || component.Destroyed)
					continue;
				var copy = (Component)Activator.CreateInstance(component.GetType(), true);
				copy.AttachTo(clone);
				if (component is Behaviour behaviour)
					((Behaviour)copy).enabled = behaviour.enabled;
				clone.Components.Add(copy);
				EngineLoop.ComponentVersion++;
				map[component] = copy;
			}
			foreach (Transform child in source.transform)
				CloneHierarchy(child.gameObject, scene, map).transform.SetParent(clone.transform, false);
			return clone;
		}

		private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo field in BlankContent.SerializedFields(source.GetType()))
			{
				object value = CopyValue(field.GetValue(source), map, depth);
				if (value != Skip)
					field.SetValue(target, value);
			}
		}

		private static object CopyElement(object item, Dictionary<Object, Object> map, int depth)
		{
			object copy = CopyValue(item, map, depth);
			return copy == Skip ? item : copy;
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			switch (value)
			{
				case null:
					return null;
				case Object obj:
					return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
				case string _:
					return value;
				case Array array:
					Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
					for (int i = 0; i < array.Length; i++)
						arrayCopy.SetValue(CopyElement(array.GetValue(i), map, depth), i);
					return arrayCopy;
				case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var listCopy = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list)
						listCopy.Add(CopyElement(item, map, depth));
					return listCopy;
			}
			if (value.GetType().IsValueType)
				return value;
			// UnityEvent fields are skipped, so the clone keeps whatever its constructor set,
			// whereas Unity's Instantiate copies a UnityEvent's serialized persistent listeners
			// into the clone.
			if (depth < BlankContent.MaxDepth && BlankContent.IsSerializableClass(value.GetType()) && !typeof(Events.UnityEventBase).IsAssignableFrom(value.GetType()))
			{
				object copy = Activator.CreateInstance(value.GetType(), true);
				CopyFields(value, copy, map, depth + 1);
				return copy;
			}
			return Skip;
		}
	}
}
