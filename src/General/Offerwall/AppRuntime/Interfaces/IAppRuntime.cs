/*
 * Exposes launch number and total time as ints and an enable flag that SetEnable changes; it also
 * listens for application quit and pause.
 */
using Engine.Extensions.Unity.Interfaces;

namespace General.Offerwall.AppRuntime.Interfaces
{
    #region

    #endregion

    public interface IAppRuntime : IApplicationQuitListener, IApplicationPauseListener
    {
        int NumberLaunch { get; }

        int TotalTime { get; }

        bool Enable { get; }

        void Initialize();

        void SetEnable(bool enable);
    }
}
