/*
 * Controls settings window: a logic handler over ESettingsControlsLogicUnit that is also a window
 * and disposable, and reports its results to subscribed callbacks.
 */
using System;
using General.SettingsWindow.Enums;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;

namespace General.SettingsWindow.Interfaces
{
    #region

    #endregion

    public interface ISettingsControlsController : ILogic<ESettingsControlsLogicUnit>, IWindow, IDisposable
    {
        void SubscribeWindowResult(Action<ESettingsControlsWindowResult> onWindowResult);
    }
}
