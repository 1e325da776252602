/*
 * Skin avatar input logic keyed by its enum, where SetCurrentSkinModelData passes in the data for
 * the current skin model.
 */
using Engine.LBV.Interfaces;
using General.SkinAvatarController.Data;
using General.SkinAvatarInputController.Enums;

namespace General.SkinAvatarInputController.Interfaces {
    public interface ISkinAvatarInputController : ILogic<ESkinAvatarInputLogicUnit> {
        void SetCurrentSkinModelData(SkinModelData skinModelData);
    }
}
