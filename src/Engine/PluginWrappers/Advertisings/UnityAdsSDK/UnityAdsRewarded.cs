/*
 * Wraps the rewarded Unity Ads placement, showing it without a readiness check and passing the
 * result back through the callback.
 */
using System;
using Engine.PluginWrappers.Advertisings.Enums;
using Engine.PluginWrappers.Advertisings.Interfaces;
using UnityEngine.Advertisements;

namespace Engine.PluginWrappers.Advertisings.UnityAdsSDK
{
	public class UnityAdsRewarded : IAdsRewarded
	{
		private const string PlacementID = "rewardedVideo";
		#region Public constructor

		public UnityAdsRewarded()
		{
		}

		#endregion

		#region IAdsRewarded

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
			var options = new ShowOptions();
			// The cast maps ShowResult to EShowResult by underlying numeric value, so each outcome
			// is carried over only by its number in the two enums.
			options.resultCallback = result => onComplited?.Invoke((EShowResult)result);
			Advertisement.Show(PlacementID, options);
		}

		public void Dispose()
		{
		}

		#endregion
	}
	
}
