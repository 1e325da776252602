// Stand-in for Unity Ads' UnityEngine.Advertisements.ShowResult (not the real SDK).
namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}
}
