/*
 * Ordered list of distinct, non-empty SKUs; IAPController adds to it as items register and hands
 * it to the billing SDK.
 */
using System.Collections.Generic;
using Engine.PluginWrappers.IAPs.Interfaces;

namespace Engine.PluginWrappers.IAPs.Controllers
{
	public class SKUDataProvider : ISKUDataProvider
	{
		#region Private fields

		private readonly List<string> _skus = new List<string>();

		#endregion

		#region ISKUDataProvider

		/// <summary>
		/// Exposes the list itself, not a copy.
		/// </summary>
		public IEnumerable<string> SKUs => _skus;

		public void AddSKU(string sku)
		{
			// Null, empty and repeated SKUs are ignored.
			if (!string.IsNullOrEmpty(sku) && !_skus.Contains(sku))
				_skus.Add(sku);
		}

		public bool Contains(string sku)
		{
			return _skus.Contains(sku);
		}

		#endregion
	}
}
