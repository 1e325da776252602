/*
 * A base window that is both an IWindow and logic bound through Open and Close units.
 */
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Base.BaseWindows.Enums;

namespace GameCore.Base.BaseWindows.Interfaces
{
    public interface IBaseWindowsController : IWindow, ILogic<EBaseWindowsLogicUnit>
    {
    }
}
