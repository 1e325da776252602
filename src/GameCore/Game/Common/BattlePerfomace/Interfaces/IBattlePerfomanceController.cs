/*
 * Declares an updatable counter that starts and stops measuring. It reports average and minimum
 * fps and average and maximum ping as integers.
 */
using Engine.Extensions.Unity.Interfaces;

namespace GameCore.Game.Common.BattlePerfomace.Interfaces
{
    public interface IBattlePerfomanceController : IUpdatable
    {
        void StartPerfomanceCounting();
        void StopPerfomanceCounting();

        int GetAverageFps();
        int GetMinFps();
        int GetAveragePing();
        int GetMaxPing();
    }
}
