using System;
using Engine.PluginWrappers.ShowVideo.Interfaces;
using UnityEngine;

namespace Engine.PluginWrappers.ShowVideo.Controllers
{
	public class ShowVideoController : IShowVideo
	{
		#region IShowVideo

		// No custom video is bundled or downloaded, so there is never one to show.
		public bool IsReady => false;

		/// <summary>
		/// Since IsReady is always false, every call only logs a warning.
		/// </summary>
		public void Show(Action<bool> onComplete)
		{
			if (!IsReady)
			{
				Debug.LogWarning("ShowVideo: no custom video is ready.");
			}
		}

		#endregion
	}
}
