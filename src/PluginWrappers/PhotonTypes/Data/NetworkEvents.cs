/*
 * Byte-backed event codes for bot network events, so each value fits the byte event ID that
 * RaiseEvent takes. The values are not contiguous, so new codes must avoid existing ones.
 */
namespace PluginWrappers.PhotonTypes.Data
{
    public enum NetworkEvents : byte
    {
        BotListiD = 100,
        BotAddiD = 101,
        BotRemoveiD = 102,
        BotSpawniD = 104,
        BotDieiD = 105,
        BotStatisticiD = 106,
        BotDatasiD = 109,
        BotAiMoveiD = 111,
        BotAiAimiD = 113,
        BotAirdropiD = 114,
        BotWeaponiD = 115,
        BotShotAviableiD = 116
    }
}
