// Stand-in for Unity's UnityEngine.Networking.UnityWebRequestAsyncOperation (not the real engine): done when its request is.
namespace UnityEngine.Networking
{
	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal UnityWebRequestAsyncOperation(UnityWebRequest request)
		{
			webRequest = request;
		}

		public UnityWebRequest webRequest { get; }

		protected internal override void Step()
		{
			if (webRequest.isDone)
				Finish();
		}
	}
}
