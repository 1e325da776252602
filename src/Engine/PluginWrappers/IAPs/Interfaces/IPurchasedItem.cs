/*
 * An SKU paired with the action to run once it is purchased.
 */
using System;

namespace Engine.PluginWrappers.IAPs.Interfaces
{
	public interface IPurchasedItem
	{
		string SKU { get; }
		Action Purchase { get; }
	}
}
