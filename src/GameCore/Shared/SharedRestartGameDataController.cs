/*
 * Keeps at most one pending restart request in memory. HasData is true after SetData with a
 * non-null value and false after RemoveData; GetData returns null when nothing is held.
 */
using GameCore.Shared.Data;
using Shared.Interfaces;

namespace GameCore.Shared
{
    public class SharedRestartGameDataController : ISharedRestartGameDataController
    {
        private SharedRestartGameData _data;

        public bool HasData => _data != null;

        public SharedRestartGameData GetData()
        {
            return _data;
        }

        public void SetData(SharedRestartGameData data)
        {
            _data = data;
        }

        public void RemoveData()
        {
            _data = null;
        }
    }
}
