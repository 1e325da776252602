/*
 * Storage side of app runtime: launch count as an int and total run time as a float, plus quit and
 * pause listening.
 */
using Engine.Extensions.Unity.Interfaces;

namespace General.Offerwall.AppRuntime.Storage.Interfaces
{
    #region

    #endregion

    public interface IAppRuntimeStorage : IApplicationPauseListener, IApplicationQuitListener
    {
        int GameLaunchCount { get; }

        float TotalGameTimeRun { get; }

        void Initialize();
    }
}
