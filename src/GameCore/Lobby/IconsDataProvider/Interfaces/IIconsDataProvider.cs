/*
 * Returns a large or a regular Sprite for a given currency type.
 */
using General.Enums;
using UnityEngine;

namespace GameCore.Lobby.IconsDataProvider.Interfaces
{
    public interface IIconsDataProvider
    {
        Sprite GetCurrencyBigSprite(ECurrencyType currencyType);
        Sprite GetCurrencySprite(ECurrencyType currencyType);
    }
}
