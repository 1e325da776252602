// Stand-in for Zenject's binding info (not the real library).
using System;

namespace Zenject
{
	internal class Binding
	{
		#region Public constructors

		public Binding(Type contractType)
		{
			ContractType = contractType;
			ConcreteType = contractType;
			Scope = BindingScope.Transient;
		}

		#endregion

		#region Properties

		public Type ContractType { get; }
		public Type ConcreteType { get; set; }
		public BindingScope Scope { get; set; }
		public bool HasInstance { get; private set; }
		public object Instance { get; private set; }

		#endregion

		#region Public methods

		public void SetInstance(object instance)
		{
			Instance = instance;
			HasInstance = true;
		}

		#endregion
	}
}
