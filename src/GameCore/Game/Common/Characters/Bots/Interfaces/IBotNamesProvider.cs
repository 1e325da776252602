/*
 * Loads bot names from a path and returns a random name for an id.
 */
namespace GameCore.Game.Common.Characters.Bots.Interfaces
{
    public interface IBotNamesProvider
    {
        void LoadData(string path);
        string GetRandomBotNameById(int id);
    }
}
