/*
 * Looks up a skin's data record by its skin name.
 */
using General.SkinsDataProvider.Data;

namespace General.SkinsDataProvider.Interfaces {
    public interface ISkinsDataProvider {
        SkinData GetSkinData(string skinName);
    }
}
