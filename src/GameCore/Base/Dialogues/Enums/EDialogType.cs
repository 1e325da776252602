/*
 * Keys the dialogues by place: rank, bank shop and skins shop. These keys are used for data and
 * camera lookups.
 */
namespace GameCore.Base.Dialogues.Enums
{
    public enum EDialogType
    {
        Rank,
        ShopBank,
        ShopSkins,
    }
}
