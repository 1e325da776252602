/*
 * Declares how bot views are made. CreateBotView builds a game object for a skin name, and the
 * other methods build avatar, hitting and animation controllers for a bot from such a view.
 */
using GameCore.Game.Common.Characters.Bots.Avatars.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.Interfaces
{
    public interface IBotViewsFactory
    {
        GameObject CreateBotView(string skinName);
        IBotAvatarController CreateAvatarController(IBot bot, GameObject botView);
        GameCore.Game.Common.Characters.Avatars.Interfaces.IAvatarHittingController CreateHittingController(IBot bot, GameObject botView);
        GameCore.Game.Common.Characters.Avatars.Interfaces.IAvatarAnimationController CreateAvatarAnimController(IBot bot, GameObject botView);
    }
}
