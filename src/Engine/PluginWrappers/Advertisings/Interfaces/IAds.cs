/*
 * Disposable ad facade over interstitial and rewarded ads: a showing flag and one readiness flag
 * per kind, a bool callback set through SetOnShowAd, and a show call for each kind that reports an
 * EShowResult.
 */
using System;
using Engine.PluginWrappers.Advertisings.Enums;

namespace Engine.PluginWrappers.Advertisings.Interfaces
{
	public interface IAds : IDisposable
	{
		#region Properties

		bool IsShowing { get; }
		bool IsReadyInterstitial { get; }
		bool IsReadyRewarded { get; }

		#endregion

		#region Methods

		void SetOnShowAd(Action<bool> onShowAd);
		void ShowInterstitial(Action<EShowResult> onComplete);
		void ShowRewarded(Action<EShowResult> onComplete);

		#endregion
	}
}
