/*
 * Language settings window: a logic handler over ESettingsLanguageLogicUnit that is also a window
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

    public interface ISettingsLanguageController : ILogic<ESettingsLanguageLogicUnit>, IWindow, IDisposable
    {
        void SubscribeWindowResult(Action<ESettingsLanguageWindowResult> onWindowResult);
    }
}
