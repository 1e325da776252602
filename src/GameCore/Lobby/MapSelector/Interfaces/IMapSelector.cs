/*
 * Logic contract for map selection with Initialize and a getter for the current EMapType.
 */
using Engine.LBV.Interfaces;
using General.Enums;
using GameCore.Lobby.MapSelector.Enums;

namespace GameCore.Lobby.MapSelector.Interfaces
{
    public interface IMapSelector :
        ILogic<EMapSelectorLogicUnit>
    {
        void Initialize();
        EMapType GetCurrentMapKey();
    }
}
