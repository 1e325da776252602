/*
 * Logic over EGameEventsInfoLogicUnit that loads event icons, draws one GameEventInfo per call,
 * and clears everything.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.GameEventsInfo.Data;
using GameCore.Game.Common.GameEventsInfo.Enums;

namespace GameCore.Game.Common.GameEventsInfo.Interfaces
{
	public interface IGameEventsInfoController : ILogic<EGameEventsInfoLogicUnit>
	{
		void LoadGameEventIcons();
		void DrawEvent(GameEventInfo gameEvent);
		void ClearAll();
	}
}
