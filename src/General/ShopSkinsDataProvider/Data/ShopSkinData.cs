/*
 * Shop entry for a skin. It is parsed from JSON, and the provider fills Icon afterwards. It serves
 * as a purchasable item and as a currency cost through its currency type and value.
 */
using System;
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.PluginWrappers.IAPs.Interfaces;
using General.Enums;
using UnityEngine;

namespace General.ShopSkinsDataProvider.Data
{
    public class ShopSkinData : IPurchasedItem, ICurrencyCost<ECurrencyType>
    {
        public string Name { get; set; }
        public ECurrencyType CurrencyType { get; set; }
        public int CurrencyValue { get; set; }
        public int SortId { get; set; }
        public string SKU { get; set; }
        public bool IsDefault { get; set; }
        public Sprite Icon { get; internal set; }
        public Action Purchase { get; set; }
    }
}
