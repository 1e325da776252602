/*
 * Video player with a readiness flag and a Show call that takes a bool completion callback.
 */
using System;

namespace Engine.PluginWrappers.ShowVideo.Interfaces
{
	public interface IShowVideo
	{
		bool IsReady { get; }

		void Show(Action<bool> onComplete);
	}
}
