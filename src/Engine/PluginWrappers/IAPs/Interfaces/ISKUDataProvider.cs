/*
 * Collects SKU strings and answers membership queries.
 */
using System.Collections.Generic;

namespace Engine.PluginWrappers.IAPs.Interfaces
{
	public interface ISKUDataProvider
	{
		IEnumerable<string> SKUs { get; }

		void AddSKU(string sku);
		bool Contains(string sku);
	}
}
