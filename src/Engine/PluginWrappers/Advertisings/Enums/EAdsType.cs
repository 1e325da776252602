/*
 * Flags enum of ad kinds, so Interstitial | Rewarded combines to 3.
 */
using System;

namespace Engine.PluginWrappers.Advertisings.Enums
{
	[Flags]
	public enum EAdsType
	{
		None = 0,
		Interstitial = 1,
		Rewarded = 2
	}
}
