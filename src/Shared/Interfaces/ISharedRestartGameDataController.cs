/*
 * Holds optional restart game data, which can be checked with HasData, read, set or removed.
 */
using GameCore.Shared.Data;

namespace Shared.Interfaces {
    public interface ISharedRestartGameDataController {
        bool HasData { get; }
        SharedRestartGameData GetData();
        void SetData(SharedRestartGameData data);
        void RemoveData();
    }
}
