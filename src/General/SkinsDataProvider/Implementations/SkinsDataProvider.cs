/*
 * Loads a skin's meshes and materials from resources on first request and caches the result by
 * skin name. Each asset sits under "Skins/<name>/" with a fixed file name. Each later request for
 * the same name returns the same cached SkinData instance.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using General.SkinsDataProvider.Data;
using General.SkinsDataProvider.Interfaces;
using UnityEngine;

namespace General.SkinsDataProvider.Implementations
{
    public class SkinsDataProvider : ISkinsDataProvider
    {
        private const string SkinsPath = "Skins/";

        private readonly IUnityResourceProvider _resourceProvider;
        private readonly IDictionary<string, SkinData> _skins = new Dictionary<string, SkinData>();

        public SkinsDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public SkinData GetSkinData(string skinName)
        {
            // Null and empty names throw before any path is built.
            if (string.IsNullOrEmpty(skinName))
            {
                throw new ArgumentException("Error. Skin name is empty.", nameof(skinName));
            }

            // Caches the first result for a name. An entry with missing assets is also cached and
            // is not reloaded later.
            if (!_skins.TryGetValue(skinName, out var skinData))
            {
                // For example "Knight" gives paths such as "Skins/Knight/BodyMesh" and
                // "Skins/Knight/HandsMaterial".
                var path = SkinsPath + skinName + "/";
                skinData = new SkinData
                {
                    Name = skinName,
                    BodyMesh = _resourceProvider.LoadAsset<Mesh>(path + "BodyMesh"),
                    HelmetMesh = _resourceProvider.LoadAsset<Mesh>(path + "HelmetMesh"),
                    BodyMaterial = _resourceProvider.LoadAsset<Material>(path + "BodyMaterial"),
                    HandsMaterial = _resourceProvider.LoadAsset<Material>(path + "HandsMaterial")
                };
                _skins.Add(skinName, skinData);
            }

            return skinData;
        }
    }
}
