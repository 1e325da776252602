/*
 * A disposable builder with a parameterless Build for the UI layout data provider.
 */
using System;

namespace GameCore.Game.Common.EntitiesBuilders.Interfaces
{
	public interface IUiLayoutDataProviderBuilder : IDisposable
	{
		void Build();
	}
}
