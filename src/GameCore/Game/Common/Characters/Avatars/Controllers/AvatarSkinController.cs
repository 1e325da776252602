/*
 * Forwards skin changes to the view through a binder keyed by ESkinLogicUnit; BinderInitialize
 * must run before SetSkin.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Avatars.Interfaces;
using General.SkinsDataProvider.Data;

namespace GameCore.Game.Common.Characters.Avatars.Controllers
{
    public class AvatarSkinController : IAvatarSkinController, ILogic<ESkinLogicUnit>
    {
        private IBinder<ESkinLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESkinLogicUnit> binder)
        {
            _binder = binder;
        }

        public void SetSkin(SkinData meshSkin)
        {
            _binder.InvokeEvent(ESkinLogicUnit.SetSkin, meshSkin);
        }
    }
}
