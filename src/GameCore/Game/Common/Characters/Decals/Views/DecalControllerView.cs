/*
 * Scene-side host for the decals: each decal the controller spawns is placed under a configured
 * parent at unit scale.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Decals.Enums;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Decals.Views
{
  public class DecalControllerView : MonoBehaviour, IView<EDecalLogicUnit>
  {
    [SerializeField]
    private Transform _decalsParent;

    private IBinder<EDecalLogicUnit> _binder;

    public void BinderInitialize(IBinder<EDecalLogicUnit> binder)
    {
      _binder = binder;
      _binder.AddListenerObject(EDecalLogicUnit.AddNewDecal, AddNewDecal);
    }

    private void AddNewDecal(object someObject)
    {
      GameObject decal = (GameObject)someObject;
      decal.transform.SetParent(_decalsParent);
      decal.transform.localScale = Vector3.one;
    }

    public void OnDestroy()
    {
      // DestroyByView is raised before the binder is disposed, so the controller can still receive
      // it and unsubscribe.
      _binder?.InvokeEvent(EDecalLogicUnit.DestroyByView, null);
      _binder?.Dispose();
    }
  }
}
