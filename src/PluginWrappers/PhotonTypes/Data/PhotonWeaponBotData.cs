/*
 * Pairs a bot id with a weapon id.
 */
namespace PluginWrappers.PhotonTypes.Data
{
    public class PhotonWeaponBotData
    {
        public int Id { get; set; }
        public int WeaponId { get; set; }
    }
}
