/*
 * Declares a factory that builds an IBullet by bullet name.
 */
namespace GameCore.Game.Common.Inventory.Bullets.Interfaces
{
    public interface IBulletFactory
    {
        IBullet CreateBullet(string bulletName);
    }
}
