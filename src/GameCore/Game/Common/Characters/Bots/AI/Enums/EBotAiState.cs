/*
 * Names the bot AI states for movement and aiming; Nothing and None are separate values.
 */
namespace GameCore.Game.Common.Characters.Bots.AI.Enums
{
    public enum EBotAiState
    {
        Nothing,
        Stopping,
        Moving,
        FindWeapon,
        FindsTarget,
        AttacksTarget,
        None
    }
}
