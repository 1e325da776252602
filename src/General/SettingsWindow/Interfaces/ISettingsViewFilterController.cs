/*
 * View filter settings window: logic over ESettingsViewFilterLogicUnit, a window and disposable,
 * with Initialize and subscription to its window results.
 */
using System;
using General.SettingsWindow.Enums;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;

namespace General.SettingsWindow.Interfaces
{
    #region

    #endregion

    public interface ISettingsViewFilterController : ILogic<ESettingsViewFilterLogicUnit>, IWindow, IDisposable
    {
        void Initialize();

        void SubscribeWindowResult(Action<ESettingsViewFilterWindowResult> onWindowResult);
    }
}
