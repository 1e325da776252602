// Stand-in for Unity Ads' UnityEngine.Advertisements.Advertisement (not the real SDK): offline, every ad is ready and plays to the end at once.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		#region Properties

		public static bool isInitialized { get; private set; }

		#endregion

		#region Public methods

		public static void Initialize(string gameId, bool testMode = false)
		{
			isInitialized = true;
		}

		public static bool IsReady(string placementId)
		{
			return isInitialized && !string.IsNullOrEmpty(placementId);
		}

		public static void Show(string placementId)
		{
			Show(placementId, null);
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			var result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
			showOptions?.resultCallback?.Invoke(result);
		}

		#endregion
	}
}
