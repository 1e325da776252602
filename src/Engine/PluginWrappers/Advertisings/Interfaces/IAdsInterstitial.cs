/*
 * Interstitial ad source with Initialize, a readiness flag, and Show reporting an EShowResult.
 */
using System;
using Engine.PluginWrappers.Advertisings.Enums;

namespace Engine.PluginWrappers.Advertisings.Interfaces
{
	public interface IAdsInterstitial
	{
		bool IsReady { get; }

		void Initialize();
		void Show(Action<EShowResult> onComplited);
	}
}
