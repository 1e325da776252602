/*
 * Server settings window: logic over ESettingsServerLogicUnit, a window, updatable and disposable.
 * It receives the available cloud regions through InitializeRegions and reports its results to
 * subscribed callbacks.
 */
using System;
using General.SettingsWindow.Enums;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;

namespace General.SettingsWindow.Interfaces
{
    #region

    #endregion

    public interface ISettingsServerController : ILogic<ESettingsServerLogicUnit>, IWindow, IUpdatable, IDisposable
    {
        void InitializeRegions(CloudRegionCode[] regions);

        void SubscribeWindowResult(Action<ESettingsServerWindowResult> onWindowResult);
    }
}
