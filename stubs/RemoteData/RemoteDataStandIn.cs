// Stand-in for the game's remote data service (not a real server): serves a file by its id from a folder on this machine,
// the one GAME_REMOTE_DATA names, else RemoteData/ beside the program; a missing folder or file answers not available.
using System;
using System.IO;

namespace RemoteDataSdk
{
    public static class RemoteDataStandIn
    {
        public const string FolderVariable = "GAME_REMOTE_DATA";

        public static void LoadString(string fileId, Action<bool, string> onLoaded)
        {
            var folder = Environment.GetEnvironmentVariable(FolderVariable);
            var path = Path.Combine(string.IsNullOrEmpty(folder) ? Path.Combine(AppContext.BaseDirectory, "RemoteData") : folder, fileId);
            if (File.Exists(path))
                onLoaded?.Invoke(true, File.ReadAllText(path));
            else
                onLoaded?.Invoke(false, null);
        }
    }
}
