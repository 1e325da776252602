/*
 * A price: which currency, and how much of it.
 */
namespace Engine.Extensions.CurrencyStorage.Interfaces
{
	public interface ICurrencyCost<T>
		where T : struct
	{
		#region Properties

		T CurrencyType { get; }

		int CurrencyValue { get; }

		#endregion
	}
}
