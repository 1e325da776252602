/*
 * One scoreboard row; Place stays unset until the controller numbers the sorted list.
 */
namespace GameCore.Game.Common.PlayersTable
{
    public class PlayerInfo
    {
        public int Place { get; set; }

        public string Nickname { get; set; }

        public int Kills { get; set; }

        public int Deaths { get; set; }

        public int Assists { get; set; }

        public bool IsLocal { get; set; }
    }
}
