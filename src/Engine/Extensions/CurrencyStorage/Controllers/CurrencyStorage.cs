/*
 * Keeps an in-memory balance for each currency enum member, backed by IPlayerPrefsSecure under
 * keys made of a fixed prefix and the member name. Load fills every member from storage,
 * defaulting to 0; before it runs, GetCurrency returns 0. Each change writes the new balance,
 * saves, and raises OnChange with the currency and its new total.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.PluginWrappers.SecureData.PlayerPrefs.Interfaces;
using UnityEngine;

namespace Engine.Extensions.CurrencyStorage.Controllers
{
	public class CurrencyStorage<T> : ICurrencyStorage<T>
		where T : struct
	{
		#region Private fields

		private const string PrefsKeyPrefix = "currency.";

		private readonly IPlayerPrefsSecure _playerPrefs;
		private readonly Dictionary<T, int> _balances = new Dictionary<T, int>();

		#endregion

		#region Public constructors

		public CurrencyStorage(IPlayerPrefsSecure playerPrefs)
		{
			_playerPrefs = playerPrefs;
		}

		#endregion

		#region ICurrencyStorage impl

		public event Action<T, int> OnChange;

		public void Load()
		{
			_balances.Clear();

			foreach (T currencyType in Enum.GetValues(typeof(T)))
				_balances[currencyType] = _playerPrefs.GetInt(GetPrefsKey(currencyType), 0);
		}

		public int GetCurrency(T currencyType)
		{
			return _balances.TryGetValue(currencyType, out var value) ? value : 0;
		}

		public void AddCurrency(T currencyType, int value)
		{
			// Negative amounts are refused rather than treated as spending, so lowering a balance
			// has to go through SpendCurrency and its balance check.
			if (value < 0)
			{
				Debug.LogWarning($"Warning. Negative amount {value} of {currencyType} is not added.");
				return;
			}

			SetCurrency(currencyType, GetCurrency(currencyType) + value);
		}

		public bool HaveCurrencyForCost(T currencyType, int price)
		{
			// A negative price is never affordable, which also keeps SpendCurrency from adding
			// money; a price of 0 passes whenever the balance is not negative.
			return price >= 0 && GetCurrency(currencyType) >= price;
		}

		public bool HaveCurrencyForCost(ICurrencyCost<T> cost)
		{
			return HaveCurrencyForCost(cost.CurrencyType, cost.CurrencyValue);
		}

		public void SpendCurrency(T currencyType, int price)
		{
			if (!HaveCurrencyForCost(currencyType, price))
			{
				Debug.LogWarning($"Warning. Not enough {currencyType} to pay {price}.");
				return;
			}

			SetCurrency(currencyType, GetCurrency(currencyType) - price);
		}

		public void SpendCurrency(ICurrencyCost<T> cost)
		{
			SpendCurrency(cost.CurrencyType, cost.CurrencyValue);
		}

		#endregion

		#region Private methods

		private void SetCurrency(T currencyType, int value)
		{
			_balances[currencyType] = value;
			_playerPrefs.SetInt(GetPrefsKey(currencyType), value);
			_playerPrefs.Save();

			OnChange?.Invoke(currencyType, value);
		}

		private static string GetPrefsKey(T currencyType)
		{
			return PrefsKeyPrefix + currencyType;
		}

		#endregion
	}
}
