/*
 * Mesh and material set for one skin, filled from resources by SkinsDataProvider.
 */
using UnityEngine;

namespace General.SkinsDataProvider.Data
{
    public class SkinData
    {
        public string Name { get; set; }
        public Mesh BodyMesh { get; set; }
        public Mesh HelmetMesh { get; set; }
        public Material BodyMaterial { get; set; }
        public Material HandsMaterial { get; set; }
    }
}
