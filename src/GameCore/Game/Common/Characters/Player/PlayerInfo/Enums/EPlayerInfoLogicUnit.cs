/*
 * Logic units for player info: translation setup and retranslation, nickname, alive and killed
 * state, rank, HP and armor text and bars, and text states.
 */
namespace GameCore.Game.Common.Characters.Player.PlayerInfo.Enums
{
	public enum EPlayerInfoLogicUnit
	{
		SetTranslator,
		Retranslate,
		
		SetNickname,
		SetAlive,
		SetKilled,
		SetRank,
		SetHpText,
		SetHpBar,
		SetArmorText,
		SetArmorBar,
		SetAliveTextState,
		SetRankTextState
	}
}
