// Stand-in for Unity Ads' UnityEngine.Advertisements.ShowOptions (not the real SDK).
using System;

namespace UnityEngine.Advertisements
{
	public class ShowOptions
	{
		#region Properties

		public Action<ShowResult> resultCallback { get; set; }

		#endregion
	}
}
