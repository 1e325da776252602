namespace General.Shop.Skins.Interfaces
{
    #region

    #endregion

    /// <summary>
    /// Owned skins and per-skin progress counts, both keyed by skin name, with explicit Save and
    /// Load.
    /// </summary>
    public interface IShopSkinsStorage
    {
        void AddSkin(string skinName);

        void AddGetProgress(string skinName, int amount);

        void RemoveGetProgress(string skinName);

        int GetGetProgress(string skinName);

        bool SkinThereIs(string skinName);

        void Save();

        void Load();
    }
}
