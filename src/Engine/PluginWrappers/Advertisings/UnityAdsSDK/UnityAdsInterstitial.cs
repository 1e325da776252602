/*
 * Wraps the interstitial Unity Ads placement, checking readiness before showing and reporting
 * every outcome as either Failed or Finished.
 */
using System;
using Engine.PluginWrappers.Advertisings.Enums;
using Engine.PluginWrappers.Advertisings.Interfaces;
using UnityEngine.Advertisements;

namespace Engine.PluginWrappers.Advertisings.UnityAdsSDK
{
	public class UnityAdsInterstitial : IAdsInterstitial, IDisposable
	{
		private const string PlacementID = "video";
		#region Public constructor

		public UnityAdsInterstitial()
		{

		}
		#endregion

		#region IAdsBase

		public bool IsReady
		{
			get
			{
				return Advertisement.IsReady(PlacementID);
			}
		}

		public void Initialize()
		{
		}

		public void Show(Action<EShowResult> onComplited)
		{
			if(IsReady == true)
			{
				// Every result other than Failed, a skipped ad included, is reported as Finished.
				Advertisement.Show(PlacementID, new ShowOptions
				{
					resultCallback = result => onComplited?.Invoke(result == ShowResult.Failed ? EShowResult.Failed : EShowResult.Finished)
				});
			}
			else
			{
				// When the placement is not ready, the callback fires at once with Failed.
				onComplited?.Invoke(EShowResult.Failed);
			}
		}

		public void Dispose()
		{
		}

		#endregion
	}
	
}
