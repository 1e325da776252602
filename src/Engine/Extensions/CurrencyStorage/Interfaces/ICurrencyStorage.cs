/*
 * Per-currency balance store: load, read, add, check affordability and spend, by currency and
 * amount or by a cost object, with OnChange reporting new balances.
 */
using System;

namespace Engine.Extensions.CurrencyStorage.Interfaces
{
	public interface ICurrencyStorage<T>
		where T : struct
	{
		#region Events

		event Action<T, int> OnChange;

		#endregion

		#region Methods

		void Load();

		int GetCurrency(T currencyType);

		void AddCurrency(T currencyType, int value);

		bool HaveCurrencyForCost(T currencyType, int price);

		bool HaveCurrencyForCost(ICurrencyCost<T> cost);

		void SpendCurrency(T currencyType, int price);

		void SpendCurrency(ICurrencyCost<T> cost);

		#endregion
	}
}
