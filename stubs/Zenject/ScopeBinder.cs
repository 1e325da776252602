// Stand-in for Zenject's scope binder (not the real library).
namespace Zenject
{
	public class ScopeBinder
	{
		#region Private fields

		private readonly Binding _binding;

		#endregion

		#region Internal constructors

		internal ScopeBinder(Binding binding)
		{
			_binding = binding;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Returns void here, unlike Zenject, which returns a binder for chaining.
		/// </summary>
		public void AsSingle()
		{
			_binding.Scope = BindingScope.Single;
		}

		public void AsCached()
		{
			_binding.Scope = BindingScope.Cached;
		}

		public void AsTransient()
		{
			_binding.Scope = BindingScope.Transient;
		}

		#endregion
	}
}
