/*
 * Extends the shared skin avatar controller with an Initialize step that receives the local
 * player.
 */
using General.SkinAvatarController.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;

namespace GameCore.Base.Shop.BaseAvatarController.Interfaces
{
    public interface IBaseAvatarController : ISkinAvatarController
    {
        void Initialize(IPlayer localPlayer);
    }
}
