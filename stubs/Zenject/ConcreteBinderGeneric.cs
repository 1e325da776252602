// Stand-in for Zenject's ConcreteIdBinderGeneric<TContract> (not the real library).
namespace Zenject
{
	public class ConcreteBinderGeneric<TContract>
	{
		#region Private fields

		private readonly Binding _binding;

		#endregion

		#region Internal constructors

		internal ConcreteBinderGeneric(Binding binding)
		{
			_binding = binding;
		}

		#endregion

		#region Public methods

		public ScopeBinder To<TConcrete>() where TConcrete : TContract
		{
			_binding.ConcreteType = typeof(TConcrete);
			return new ScopeBinder(_binding);
		}

		public ScopeBinder FromInstance(TContract instance)
		{
			_binding.ConcreteType = instance == null ? typeof(TContract) : instance.GetType();
			_binding.SetInstance(instance);
			return new ScopeBinder(_binding);
		}

		#endregion
	}
}
