/*
 * Declares a skin controller that applies SkinData from the shared skins data namespace.
 */
using Engine.LBV.Interfaces;
using General.SkinsDataProvider.Data;
using GameCore.Game.Common.Characters.Avatars.Enums;

namespace GameCore.Game.Common.Characters.Avatars.Interfaces
{
    public interface IAvatarSkinController : ILogic<ESkinLogicUnit>
    {
        void SetSkin(SkinData meshSkin);
    }
}
