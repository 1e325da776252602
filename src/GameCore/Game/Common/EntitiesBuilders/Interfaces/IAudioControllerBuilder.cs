/*
 * An internal, disposable builder with a single parameterless Build call for audio control.
 */
using System;

namespace GameCore.Game.Common.EntitiesBuilders.Interfaces
{
	internal interface IAudioControllerBuilder : IDisposable
	{
		void Build();
	}
}
