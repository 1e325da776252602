/*
 * A disposable binder whose BindEvents call hooks up the game events.
 */
using System;

namespace GameCore.Game.Common.GameEventsInfo.Interfaces
{
	public interface IGameEventsBinder : IDisposable
	{
		void BindEvents();
	}
}
