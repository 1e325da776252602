/*
 * Numbers game events explicitly from 0 to 10: join, leave, and kills split by weapon, headshot or
 * death area. Any code that treats these as integers depends on these exact numbers.
 */
namespace GameCore.Enums
{
    public enum EGameEvent
    {
        PlayerJoin = 0,
        PlayerLeave = 1,
        PlayerKillDefault = 2,
        PlayerKillMelee = 3,
        PlayerKillBarrel = 4,
        PlayerKillPistol = 5,
        PlayerKillRifle = 6,
        PlayerKillShotgun = 7,
        PlayerKillSniper = 8,
        PlayerKillHeadshot = 9,
        PlayerKillDeathArea = 10,
    }
}
