// Stand-in for Zenject's binding scopes (not the real library).
namespace Zenject
{
	internal enum BindingScope
	{
		Transient,
		Cached,
		Single
	}
}
