/*
 * UnityAdsController exposes the Unity Ads interstitial and rewarded placements behind the IAds
 * interface, creating a wrapper only for each ad type requested in Initialize. Around each show it
 * reports true, then false once the result arrives, to the callback set by SetOnShowAd. Banners do
 * nothing and the offerwall always fails immediately.
 */
using System;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.PluginWrappers.Advertisings.Enums;
using Engine.PluginWrappers.Advertisings.Interfaces;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Engine.PluginWrappers.Advertisings.UnityAdsSDK
{
	public class UnityAdsController : IAds
	{
		#region Private fields

		private readonly string _gameId;

		private UnityAdsInterstitial _adsInterstitial;
		private UnityAdsRewarded _adsRewarded;
		private Action<bool> _onShowAd;

		#endregion

		#region Public constructor

		public UnityAdsController(string gameId)
		{
			_gameId = gameId;
		}

		#endregion

		#region IAd

		public bool IsShowing { get; private set; }

		/// <summary>
		/// Reports false until Initialize has created the matching wrapper.
		/// </summary>
		public bool IsReadyInterstitial => _adsInterstitial?.IsReady == true;
		public bool IsReadyRewarded => _adsRewarded?.IsReady == true;
		public bool IsReadyOfferwall => false;

		public void Initialize(GameObject gameObject, IUnityAPI unityAPI, EAdsType adsType)
		{
			IsShowing = false;

			Advertisement.Initialize(_gameId);

			// adsType is treated as a flag set, so a value that combines Interstitial and Rewarded
			// creates both wrappers.
			if ((adsType & EAdsType.Interstitial) > 0)
			{
				_adsInterstitial = new UnityAdsInterstitial();
				_adsInterstitial.Initialize();
			}

			if ((adsType & EAdsType.Rewarded) > 0)
			{
				_adsRewarded = new UnityAdsRewarded();
				_adsRewarded.Initialize();
			}
		}

		public void SetOnShowAd(Action<bool> onShowAd)
		{
			_onShowAd = onShowAd;
		}

		public void ShowBanner()
		{
		}

		public void HideBanner()
		{
		}

		public void ShowInterstitial(Action<EShowResult> onComplete)
		{
			// If interstitials were not requested in Initialize, nothing happens and onComplete is
			// not called.
			if (_adsInterstitial != null)
			{
				_onShowAd?.Invoke(true);
				_adsInterstitial.Show(result =>
				{
					onComplete(result);
					_onShowAd?.Invoke(false);
				});
			}
		}

		public void ShowRewarded(Action<EShowResult> onComplete)
		{
			if (_adsRewarded != null)
			{
				// IsShowing is tracked only for rewarded ads, and it is cleared in the result
				// callback before onComplete runs.
				IsShowing = true;
				_onShowAd?.Invoke(true);

				_adsRewarded.Show(result =>
				{
					IsShowing = false;
					onComplete(result);
					_onShowAd?.Invoke(false);
				});
			}
		}

		public void ShowOfferwall(Action<EShowResult> onComplited)
		{
			onComplited?.Invoke(EShowResult.Failed);
		}

		public void Dispose()
		{
			_adsInterstitial?.Dispose();
			_adsRewarded?.Dispose();

			_onShowAd = null;
			IsShowing = false;
		}

		#endregion
	}
}
