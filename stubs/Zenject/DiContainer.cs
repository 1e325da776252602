// Stand-in for Zenject's DiContainer (not the real library).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenject
{
	public class DiContainer
	{
		#region Private fields

		private readonly Dictionary<Type, List<Binding>> _bindings = new Dictionary<Type, List<Binding>>();
		private readonly Dictionary<Binding, object> _cachedInstances = new Dictionary<Binding, object>();
		private readonly Dictionary<Type, object> _singleInstances = new Dictionary<Type, object>();
		private readonly HashSet<Type> _typesInConstruction = new HashSet<Type>();

		#endregion

		#region Public methods

		public ConcreteBinderGeneric<TContract> Bind<TContract>()
		{
			var binding = new Binding(typeof(TContract));

			if (!_bindings.TryGetValue(typeof(TContract), out var list))
			{
				list = new List<Binding>();
				_bindings.Add(typeof(TContract), list);
			}

			list.Add(binding);
			return new ConcreteBinderGeneric<TContract>(binding);
		}

		public ConcreteBinderGeneric<TContract> Rebind<TContract>()
		{
			Unbind<TContract>();
			return Bind<TContract>();
		}

		public void Unbind<TContract>()
		{
			if (_bindings.Remove(typeof(TContract), out var list))
			{
				foreach (var binding in list)
					_cachedInstances.Remove(binding);
			}
		}

		public TContract Resolve<TContract>()
		{
			return (TContract)Resolve(typeof(TContract));
		}

		public object Resolve(Type contractType)
		{
			if (!_bindings.TryGetValue(contractType, out var list) || list.Count == 0)
			{
				if (contractType == typeof(DiContainer))
					return this;

				throw new ZenjectException($"Unable to resolve '{contractType.FullName}': no binding for it in the container.");
			}

			if (list.Count > 1)
				throw new ZenjectException($"Found multiple matches when only one was expected for type '{contractType.FullName}'.");

			return GetInstance(list[0]);
		}

		#endregion

		#region Private methods

		private object GetInstance(Binding binding)
		{
			if (binding.HasInstance)
				return binding.Instance;

			switch (binding.Scope)
			{
				case BindingScope.Cached:
					if (!_cachedInstances.TryGetValue(binding, out var cached))
					{
						cached = Construct(binding.ConcreteType);
						_cachedInstances[binding] = cached;
					}
					return cached;

				case BindingScope.Single:
					if (!_singleInstances.TryGetValue(binding.ConcreteType, out var single))
					{
						single = Construct(binding.ConcreteType);
						_singleInstances[binding.ConcreteType] = single;
					}
					return single;

				default:
					return Construct(binding.ConcreteType);
			}
		}

		private object Construct(Type concreteType)
		{
			if (concreteType.IsAbstract || concreteType.IsInterface)
				throw new ZenjectException($"Unable to instantiate '{concreteType.FullName}': it is abstract or an interface; bind it To<> a concrete type.");

			var constructor = concreteType
				.GetConstructors(BindingFlags.Public | BindingFlags.Instance)
				.OrderByDescending(c => c.GetParameters().Length)
				.FirstOrDefault();

			if (constructor == null)
			{
				if (concreteType.IsValueType)
					return Activator.CreateInstance(concreteType);

				throw new ZenjectException($"Unable to instantiate '{concreteType.FullName}': it has no public constructor.");
			}

			if (!_typesInConstruction.Add(concreteType))
				throw new ZenjectException($"Circular dependency detected while building '{concreteType.FullName}'.");

			try
			{
				var parameters = constructor.GetParameters();
				var arguments = new object[parameters.Length];

				for (var i = 0; i < parameters.Length; i++)
					arguments[i] = ResolveParameter(parameters[i], concreteType);

				// Only constructor parameters are filled. Zenject also injects into fields,
				// properties and methods marked [Inject] after construction, which this stub never
				// does.
				return constructor.Invoke(arguments);
			}
			catch (TargetInvocationException exception) when (exception.InnerException != null)
			{
				throw new ZenjectException($"Error occurred while instantiating object of type '{concreteType.FullName}': {exception.InnerException.Message}", exception.InnerException);
			}
			finally
			{
				_typesInConstruction.Remove(concreteType);
			}
		}

		private object ResolveParameter(ParameterInfo parameter, Type ownerType)
		{
			var parameterType = parameter.ParameterType;

			// A List<T> parameter resolves only through a binding for that list type itself. It is
			// not gathered from all bindings of T as Zenject does.
			if (HasBindingFor(parameterType))
				return Resolve(parameterType);

			if (parameter.HasDefaultValue)
				return parameter.DefaultValue;

			throw new ZenjectException($"Unable to resolve '{parameterType.FullName}' for parameter '{parameter.Name}' while building object with type '{ownerType.FullName}': no binding for it in the container.");
		}

		private bool HasBindingFor(Type contractType)
		{
			return contractType == typeof(DiContainer)
				|| (_bindings.TryGetValue(contractType, out var list) && list.Count > 0);
		}

		#endregion
	}
}
