/*
 * A disposable builder with a parameterless Build for the battle results.
 */
using System;

namespace GameCore.Game.Common.EntitiesBuilders.Interfaces
{
	public interface IBattleResultsBuilder : IDisposable
	{
		void Build();
	}
}
