/*
 * Wraps the billing SDK. Items register an SKU and a purchase action, Initialize passes the
 * collected SKUs to the SDK, and Purchase and Restore run the matching item's action when the SDK
 * reports a payment or a restored product. Price queries go straight to the SDK. Transaction ids
 * from paid purchases are kept per SKU so that GetPriceIsoAndValue can return them.
 */
using System;
using System.Collections.Generic;
using BillingSdk;
using Engine.PluginWrappers.IAPs.Interfaces;
using UnityEngine;

namespace Engine.PluginWrappers.IAPs.Controllers
{
	public class IAPController : IIAPController
	{
		#region Private fields

		private readonly ISKUDataProvider _skuDataProvider;
		private readonly IDictionary<string, IPurchasedItem> _purchasedItems = new Dictionary<string, IPurchasedItem>();
		/// <summary>
		/// Holds the last transaction id per SKU from a paid purchase; Dispose leaves it intact.
		/// </summary>
		private readonly IDictionary<string, string> _transactionIds = new Dictionary<string, string>();

		#endregion

		#region Public constructors

		public IAPController(ISKUDataProvider skuDataProvider)
		{
			_skuDataProvider = skuDataProvider;
		}

		#endregion

		#region Public methods

		public void Initialize()
		{
			// Items registered before this call have their SKUs in the list the SDK receives.
			BillingStandIn.Initialize(_skuDataProvider.SKUs);
		}

		#endregion

		#region IIAPController

		public bool IsRestoringPurchases => BillingStandIn.SupportsRestore;

		public void RegisterPurchase(IPurchasedItem item)
		{
			// Items without an SKU are skipped silently.
			if (item == null || string.IsNullOrEmpty(item.SKU))
				return;

			_skuDataProvider.AddSKU(item.SKU);
			// Registering the same SKU again replaces the earlier item.
			_purchasedItems[item.SKU] = item;
		}

		public void GetPriceString(string sku, Action<bool, string> onResult)
		{
			BillingStandIn.QueryProduct(sku, product => onResult?.Invoke(product != null, product?.LocalizedPriceString));
		}

		public void GetPriceIsoAndValue(string sku, Action<bool, string, decimal, string> onResult)
		{
			BillingStandIn.QueryProduct(sku, product =>
			{
				// Dictionary lookups reject a null key, hence the empty-string fallback;
				// transactionId stays null when the SKU has no paid purchase yet.
				_transactionIds.TryGetValue(sku ?? string.Empty, out var transactionId);
				if (product == null)
					onResult?.Invoke(false, null, 0m, transactionId);
				else
					onResult?.Invoke(true, product.IsoCurrencyCode, product.Price, transactionId);
			});
		}

		public void Purchase(string sku, Action<bool> onResult)
		{
			BillingStandIn.Purchase(sku, result =>
			{
				// Unpaid results skip both the transaction record and the item's action.
				if (!result.IsPaid)
				{
					Debug.Log($"IAP: purchase of {sku} failed (unpaid).");
					onResult?.Invoke(false);
					return;
				}

				_transactionIds[sku] = result.TransactionId;
				// An SKU with no registered item still reports success.
				if (_purchasedItems.TryGetValue(sku, out var item))
					item.Purchase?.Invoke();

				onResult?.Invoke(true);
			});
		}

		public void Restore(Action<bool> onResult)
		{
			BillingStandIn.RestorePurchases((success, productIds) =>
			{
				if (success)
				{
					foreach (var productId in productIds)
					{
						// Restored ids without a registered item are ignored; productIds is read
						// only on success.
						if (_purchasedItems.TryGetValue(productId, out var item))
							item.Purchase?.Invoke();
					}
				}

				onResult?.Invoke(success);
			});
		}

		// Scenes dispose the controller when they close: drop their items, the store connection stays.
		public void Dispose()
		{
			_purchasedItems.Clear();
		}

		#endregion
	}
}
