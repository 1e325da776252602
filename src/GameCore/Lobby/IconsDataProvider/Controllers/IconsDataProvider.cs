/*
 * Loads currency icon sprites from Unity Resources, building each path from the currency enum's
 * name. Each loaded sprite is cached by its path, so repeated requests for the same icon skip
 * Resources.Load.
 */
using General.Enums;
using GameCore.Lobby.IconsDataProvider.Interfaces;
using System.Collections.Generic;
using UnityEngine;

namespace GameCore.Lobby.IconsDataProvider.Controllers
{
    //--------------------------------------------------------------------------
    public class IconsDataProvider : IIconsDataProvider
    {
        //----------------------------------------------------------------------
        private const string PathForCurrency = "CurrencyIcons/";
        private const string SufixBigCurrency = "Big";

        //----------------------------------------------------------------------
        private Dictionary<string, Sprite> _cacheSprite;

        //----------------------------------------------------------------------
        public IconsDataProvider()
        {
            //------------------------------------------------------------------
            _cacheSprite = new Dictionary<string, Sprite>();
        }

        //----------------------------------------------------------------------
        public Sprite GetCurrencyBigSprite(ECurrencyType currencyType)
        {
            // The enum name goes between the folder and the suffix. For example, a value named
            // Coins yields "CurrencyIcons/CoinsBig", and the small-icon path below is the same
            // without the suffix.
            string path = PathForCurrency + currencyType + SufixBigCurrency;
            return GetSpriteInternal(path);
        }

        //----------------------------------------------------------------------
        public Sprite GetCurrencySprite(ECurrencyType currencyType)
        {
            string path = PathForCurrency + currencyType;
            return GetSpriteInternal(path);
        }

        //----------------------------------------------------------------------
        private Sprite GetSpriteInternal(string path)
        {
            // A path that Resources.Load cannot find is stored as null, so later requests for that
            // path return null from the cache without trying to load again.
            if(!_cacheSprite.ContainsKey(path))
            {
                _cacheSprite.Add(path, Resources.Load<Sprite>(path));
            }
            return _cacheSprite[path];
        }
    }
}
