/*
 * Settable record for one grenade kind, filled by LitJson from JSON: id, name, type, damage and
 * cooldown.
 */
using System;

using UnityEngine;

namespace GameCore.Game.Common.Inventory.Grenade.Data
{
    public class GrenadeData
    {
        public GrenadeData() { }

        public int Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public int Damage { get; set; }
        public int Cooldown { get; set; }

    }
}
