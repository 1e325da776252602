/*
 * Bundles one skin's spawned model and weapon objects with its animation controller, transform
 * points and weapon cooldown. It holds no logic, so callers set and read every property.
 */
using General.SkinAvatarAnimationController.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Views;
using UnityEngine;

namespace General.SkinAvatarController.Data
{
    public class SkinModelData
    {
        public ISkinAvatarAnimationController AnimationController { get; set; }
        public AvatarTransformPoints AvatarTransformPoins { get; set; }
        public GameObject ModelObject { get; set; }
        public GameObject WeaponObject { get; set; }
        public float WeaponCooldown { get; set; }
    }
}
