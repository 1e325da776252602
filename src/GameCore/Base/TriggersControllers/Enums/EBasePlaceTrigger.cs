/*
 * Names the base places a trigger can mark: two game modes, two shops and rank.
 */
namespace GameCore.Base.TriggersControllers.Enums
{
    public enum EBasePlaceTrigger
    {
        GameSurvival,
        GameDeathmatch,
        ShopBank,
        ShopSkins,
        Rank,
    }
}
