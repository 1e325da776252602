/*
 * Per-frame updated screen fade logic. The fast and long fades each have a Begin that takes a
 * completion callback and an optional immediate flag, and a Finish whose callback is optional.
 * IsFaded and IsUnfaded report the end states.
 */
using System;
using General.ScreenFade.Enums;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;

namespace General.ScreenFade.Interfaces
{
    #region

    #endregion

    public interface IScreenFadeController : ILogic<EScreenFadeLogicUnit>, IUpdatable
    {
        bool IsFaded { get; }

        bool IsUnfaded { get; }

        void BeginFastFade(Action completeCallback, bool immediatelyFade = false);

        void BeginLongFade(Action completeCallback, bool immediatelyFade = false);

        void FinishFastFade(Action completeCallback = null);

        void FinishLongFade(Action completeCallback = null);
    }
}
