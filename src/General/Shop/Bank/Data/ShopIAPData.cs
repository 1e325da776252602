/*
 * Plain data for one bank product: its store SKU, its soft-currency amount including the bonus
 * part, the bonus, and its icon.
 */
using Engine.PluginWrappers.IAPs.Interfaces;
using System;
using UnityEngine;

namespace General.Shop.Bank.Data
{
    public class ShopIAPData : IPurchasedItem
    {
        public string SKU { get; set; }
        public Action Purchase { get; set; }
        public int SoftAmount { get; set; }
        public int Bonus { get; set; }
        public Sprite Icon { get; set; }
    }
}
