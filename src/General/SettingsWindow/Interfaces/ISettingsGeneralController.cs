/*
 * General settings window: logic over ESettingsGeneralLogicUnit, a window and disposable, with
 * Initialize, float setters for sound and music volume, and result subscription.
 */
using System;
using General.SettingsWindow.Enums;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;

namespace General.SettingsWindow.Interfaces
{
    #region

    #endregion

    public interface ISettingsGeneralController : ILogic<ESettingsGeneralLogicUnit>, IWindow, IDisposable
    {
        void Initialize();

        void SetSoundsVolume(float value);

        void SetMusicVolume(float value);

        void SubscribeWindowResult(Action<ESettingsGeneralWindowResult> onButtonClick);
    }
}
