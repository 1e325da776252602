/*
 * Outcomes the skins shop window can report, with OnBank as value zero.
 */
namespace GameCore.Lobby.Shop.Skins.Enums
{
    public enum EShopSkinsWindowResult
    {
        OnBank,
        OnSkins,
        OnClose,
        OnPurchaseProcess,
        OnPurchaseComplited
    }
}
