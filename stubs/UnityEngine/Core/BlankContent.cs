// Part of the Unity stand-in (not the real engine): blank scene content, i.e. placeholder objects whose serialized fields are filled with blank objects.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class BlankContent
	{
		internal const int MaxDepth = 6;
		private const int MaxArrayDepth = 3;
		private const int ArrayLength = 8;

		private static readonly Type[] _baseTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };
		private static readonly ConcurrentDictionary<Type, FieldInfo[]> _fields = new ConcurrentDictionary<Type, FieldInfo[]>();

		#region Creation

		public static bool CanCreate(Type type)
		{
			return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters && !_baseTypes.Contains(type);
		}

		public static Object CreateSceneObject(Type type)
		{
			return NewBlank(type.Name, SceneManager.ActiveSceneData, 0).GetComponent(type);
		}

		public static GameObject CreatePrefab(string name) => NewBlank(name, null, 0);

		private static GameObject NewBlank(string name, SceneData scene, int depth)
		{
			return new GameObject(name, scene, true) { IsBlank = true, BlankDepth = depth };
		}

		private static GameObject ChildOf(GameObject owner, string name, int depth)
		{
			Transform existing = owner.transform.Find(name);
			if (existing != null)
				return existing.gameObject;
			GameObject child = NewBlank(name, owner.SceneData, depth);
			child.transform.SetParent(owner.transform, false);
			return child;
		}

		#endregion

		#region Fields

		/// <summary>
		/// Unity fills serialized fields from saved scene data. Here each null serialized field
		/// gets a blank instead: an empty string, a blank child object or component, a new array or
		/// list, or a new instance of a serializable class.
		/// </summary>
		public static void FillFields(object target, GameObject owner, int depth)
		{
			if (depth >= MaxDepth)
				return;
			foreach (FieldInfo field in SerializedFields(target.GetType()))
			{
				Type type = field.FieldType;
				object value = field.GetValue(target);
				if (value != null)
				{
					if (IsSerializableClass(type))
						FillFields(value, owner, depth + 1);
					continue;
				}
				if (typeof(Object).IsAssignableFrom(type))
					value = CreateForField(type, field.Name, owner, depth);
				else if (type == typeof(string))
					value = string.Empty;
				else if (type.IsArray)
					value = NewArray(type.GetElementType(), field.Name, owner, depth);
				else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
					value = Activator.CreateInstance(type, NewArray(type.GetGenericArguments()[0], field.Name, owner, depth));
				else if (IsSerializableClass(type))
				{
					value = Activator.CreateInstance(type, true);
					FillFields(value, owner, depth + 1);
				}
				if (value != null)
					field.SetValue(target, value);
			}
		}

		// Scene content is not written: a list of scene objects (slots, points, icons) gets a few blank elements.
		private static Array NewArray(Type elementType, string name, GameObject owner, int depth)
		{
			bool blankElements = depth < MaxArrayDepth && (typeof(Object).IsAssignableFrom(elementType) || IsSerializableClass(elementType));
			Array array = Array.CreateInstance(elementType, blankElements ? ArrayLength : 0);
			for (int i = 0; i < array.Length; i++)
			{
				object element;
				if (typeof(Object).IsAssignableFrom(elementType))
					element = CreateForField(elementType, name + i, owner, depth);
				else
				{
					element = Activator.CreateInstance(elementType, true);
					FillFields(element, ChildOf(owner, name + i, depth + 1), depth + 1);
				}
				array.SetValue(element, i);
			}
			return array;
		}

		private static Object CreateForField(Type type, string name, GameObject owner, int depth)
		{
			if (type == typeof(GameObject))
				return ChildOf(owner, name, depth + 1);
			if (typeof(Component).IsAssignableFrom(type))
				return CanCreate(type) ? ChildOf(owner, name, depth + 1).GetComponent(type) : null;
			if (type.IsAbstract || type == typeof(Object))
				return null;
			try
			{
				var asset = (Object)Activator.CreateInstance(type, true);
				asset.name = name;
				return asset;
			}
			catch (MissingMethodException)
			{
				return null;
			}
		}

		internal static FieldInfo[] SerializedFields(Type type)
		{
			return _fields.GetOrAdd(type, t =>
			{
				var result = new List<FieldInfo>();
				for (Type current = t; current != null && current != typeof(object) && current != typeof(Component); current = current.BaseType)
				{
					foreach (FieldInfo field in current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && (field.IsPublic || field.IsDefined(typeof(SerializeField), true)))
							result.Add(field);
					}
				}
				return result.ToArray();
			});
		}

		internal static bool IsSerializableClass(Type type)
		{
			if (!type.IsClass || type.IsAbstract || typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type))
				return false;
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
				return false;
			return typeof(Events.UnityEventBase).IsAssignableFrom(type) || type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly;
		}

		#endregion
	}
}
