/*
 * Damage indicator logic over EDamageIndicatorLogicUnit, initialized with a player.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.DamageIndicator.Enums;

namespace GameCore.Game.Common.DamageIndicator.Controllers
{
    public interface IDamageIndicator: ILogic<EDamageIndicatorLogicUnit>
	{
		void Initialize(IPlayer player);
	}
}
