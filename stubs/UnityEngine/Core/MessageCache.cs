// Part of the Unity stand-in (not the real engine): finds MonoBehaviour messages by name through reflection, cached per type.
using System;
using System.Collections.Concurrent;
using System.Reflection;

namespace UnityEngine
{
	internal static class MessageCache
	{
		private static readonly ConcurrentDictionary<(Type type, string name, int arity), MethodInfo> _methods = new ConcurrentDictionary<(Type type, string name, int arity), MethodInfo>();

		public static MethodInfo Find(Type type, string name, int arity = -1)
		{
			return _methods.GetOrAdd((type, name, arity), key =>
			{
				for (Type t = key.type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						int count = method.GetParameters().Length;
						if (method.Name == key.name && (key.arity < 0 ? count <= 1 : count == key.arity) && !method.ContainsGenericParameters)
							return method;
					}
				}
				return null;
			});
		}

		public static bool Has(MonoBehaviour behaviour, string name) => Find(behaviour.GetType(), name, 0) != null;

		public static object Call(MonoBehaviour behaviour, string name) => Call(behaviour, name, null, 0);

		public static object Call(MonoBehaviour behaviour, string name, object argument, int arity)
		{
			MethodInfo method = Find(behaviour.GetType(), name, arity);
			return method == null ? null : Invoke(behaviour, method, argument);
		}

		public static bool Send(MonoBehaviour behaviour, string name, object argument)
		{
			MethodInfo method = Find(behaviour.GetType(), name);
			if (method == null)
				return false;
			Invoke(behaviour, method, argument);
			return true;
		}

		private static object Invoke(MonoBehaviour behaviour, MethodInfo method, object argument)
		{
			ParameterInfo[] parameters = method.GetParameters();
			object[] arguments = null;
			if (parameters.Length == 1)
			{
				Type parameterType = parameters[0].ParameterType;
				if (argument == null && parameterType.IsValueType)
					argument = Activator.CreateInstance(parameterType);
				else if (argument != null && !parameterType.IsInstanceOfType(argument))
					return null;
				arguments = new[] { argument };
			}
			try
			{
				return method.Invoke(behaviour, arguments);
			}
			catch (TargetInvocationException exception)
			{
				Debug.LogException(exception.InnerException ?? exception, behaviour);
				return null;
			}
		}
	}
}
