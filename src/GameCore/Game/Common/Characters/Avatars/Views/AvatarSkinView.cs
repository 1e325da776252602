/*
 * Swaps the avatar's body and helmet meshes, and the body material, to the skin data sent through
 * the binder's SetSkin command.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using General.SkinsDataProvider.Data;
using System.Collections.Generic;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Avatars.Views
{
    public class AvatarSkinView : MonoBehaviour, IView<ESkinLogicUnit>
    {
        [SerializeField] private SkinnedMeshRenderer _bodyMeshRenderer;
        [SerializeField] private SkinnedMeshRenderer _helmetMeshRenderer;

        private IList<SkinnedMeshRenderer> _allMeshRenderers;

        private IBinder<ESkinLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESkinLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESkinLogicUnit.SetSkin, SetSkin);
        }

        private void Awake()
        {
            _allMeshRenderers = new List<SkinnedMeshRenderer> { _bodyMeshRenderer, _helmetMeshRenderer };

            // Both renderers are expected to be assigned in the inspector; a missing one is only
            // logged here.
            if (_bodyMeshRenderer == null || _helmetMeshRenderer == null)
            {
                Debug.LogError("One of MeshRenderers attached to player object is null.");
            }
        }

        private void SetSkin(object someObject)
        {
            // The payload must be SkinData. Both meshes are replaced, but only the body receives a
            // new material, so the helmet keeps its current one.
            var skinData = (SkinData)someObject;
            _bodyMeshRenderer.sharedMesh = skinData.BodyMesh;
            _helmetMeshRenderer.sharedMesh = skinData.HelmetMesh;
            _bodyMeshRenderer.material = skinData.BodyMaterial;
        }

        public void OnDestroy() => _binder?.Dispose();
    }
}
