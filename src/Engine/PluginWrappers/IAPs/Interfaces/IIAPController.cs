/*
 * Disposable in-app purchase facade: it registers items whose action runs when their SKU is
 * bought, queries prices, and buys and restores through result callbacks.
 */
using System;

namespace Engine.PluginWrappers.IAPs.Interfaces
{
	public interface IIAPController : IDisposable
	{
		#region Properties

		bool IsRestoringPurchases { get; }

		#endregion

		#region Methods

		void RegisterPurchase(IPurchasedItem item);
		void GetPriceString(string sku, Action<bool, string> onResult);
		void GetPriceIsoAndValue(string sku, Action<bool, string, decimal, string> onResult);
		void Purchase(string sku, Action<bool> onResult);
		void Restore(Action<bool> onResult);

		#endregion
	}
}
