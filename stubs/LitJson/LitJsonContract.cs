// Stand-in for LitJson's member rules (not the real library): adjusts System.Text.Json contracts to what LitJson reads and writes.
using System;
using System.Linq;
using System.Reflection;
using System.Text.Json.Serialization.Metadata;

namespace LitJson
{
	internal static class LitJsonContract
	{
		#region Public methods

		public static void Modify(JsonTypeInfo typeInfo)
		{
			if (typeInfo.Kind != JsonTypeInfoKind.Object)
				return;

			var fieldsOnly = IsUnityValueType(typeInfo.Type)
				&& typeInfo.Type.GetFields(BindingFlags.Public | BindingFlags.Instance).Length > 0;

			foreach (var property in typeInfo.Properties.ToList())
			{
				var member = property.AttributeProvider as MemberInfo;

				// LitJson itself has no such skip and maps these members like any other, including
				// the computed properties of Unity vectors.
				if (IsSkippedType(property.PropertyType) || (fieldsOnly && member is PropertyInfo))
				{
					typeInfo.Properties.Remove(property);
					continue;
				}

				if (property.Set == null
					&& member is PropertyInfo propertyInfo
					&& propertyInfo.SetMethod != null
					&& !typeInfo.Type.IsValueType)
				{
					property.Set = (target, value) => propertyInfo.SetValue(target, value);
				}
			}
		}

		#endregion

		#region Private methods

		private static bool IsUnityValueType(Type type)
		{
			return type.IsValueType && type.Namespace != null && type.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);
		}

		private static bool IsSkippedType(Type type)
		{
			if (type.IsArray)
				return IsSkippedType(type.GetElementType());

			if (typeof(Delegate).IsAssignableFrom(type))
				return true;

			for (var current = type; current != null; current = current.BaseType)
			{
				if (current.FullName == "UnityEngine.Object")
					return true;
			}

			return false;
		}

		#endregion
	}
}
