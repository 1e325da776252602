/*
 * A disposable source of game time, with an IsInitialized flag and an Initialize call.
 */
using System;

namespace GameCore.Game.Common.GameTimeProvider
{
	public interface IGameTimeProvider : IDisposable
	{
		float GameTime { get; }
		bool IsInitialized { get; }
		void Initialize();
	}
}
