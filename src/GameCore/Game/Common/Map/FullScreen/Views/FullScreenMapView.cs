/*
 * Runs the full-screen map panel as a passive view. After BinderInitialize, every change arrives
 * as a binder event keyed by EFullScreenMapLogicUnit, and the close button, location button and
 * zoom view report back through the same binder. Positions and lengths arrive as fractions of the
 * map image and are multiplied by the image size read in Start. Points are parented to the map
 * image, so they pan and zoom with it. Showing and hiding only changes the canvas group, so
 * listeners stay registered while the panel is hidden.
 */
namespace GameCore.Game.Common.Map.FullScreen.Views
{
  using System;
  using System.Collections.Generic;
  using Data;
  using Enums;
  using UnityEngine;
  using UnityEngine.UI;
  using Engine.LBV.Interfaces;
  using GameCore.Game.Common.Map.View;

  public class FullScreenMapView : MonoBehaviour, IView<EFullScreenMapLogicUnit>
  {
    [SerializeField]
    private Button _buttonClose;

    [SerializeField]
    private Button _buttonLocation;

    [SerializeField]
    private Image _imageDeathArea;

    [SerializeField]
    private RawImage _imageMap;

    [SerializeField]
    private RectTransform _rectDirection;

    [SerializeField]
    private MapPointView _pointSelf;

    [SerializeField]
    private FullScreenMapZoomView _mapZoomView;

    [SerializeField]
    private CanvasGroup _canvasGroup;

    /// <summary>
    /// Current uniform scale of the map image. Start sets it from the image's x scale, and
    /// SetMapScale replaces it; SetMapScale also needs the previous value to keep the view
    /// anchored.
    /// </summary>
    Single _mapScale;

    /// <summary>
    /// Unscaled map image size, read once in Start. Every fractional position and the death-area
    /// lengths are multiplied by it.
    /// </summary>
    Vector2 _mapSize;

    IBinder<EFullScreenMapLogicUnit> _binder;

    void Start()
    {
      // Until Start runs, _mapSize and _mapScale are zero, so any position computed before then
      // lands at the origin.
      _mapSize = _imageMap.rectTransform.sizeDelta;
      _mapScale = _imageMap.transform.localScale.x;
    }

    public void BinderInitialize(IBinder<EFullScreenMapLogicUnit> binder)
    {
      _binder = binder;
      _binder.AddListenerObject(EFullScreenMapLogicUnit.Show, Show);
      _binder.AddListenerObject(EFullScreenMapLogicUnit.Close, Close);
      _binder.AddListenerObject(EFullScreenMapLogicUnit.AddPoint, AddPoint);
      _binder.AddListenerObject(EFullScreenMapLogicUnit.SetDeathAreaEnable, SetDeathAreaEnable);
      _binder.AddListenerObject(EFullScreenMapLogicUnit.SetMapScale, SetMapScale);
      _binder.AddListenerObject(EFullScreenMapLogicUnit.SetPointPosition, SetPointPosition);
      _binder.AddListenerObject(EFullScreenMapLogicUnit.SetPointScale, SetPointScale);
      _binder.AddListenerObject(EFullScreenMapLogicUnit.SetDeathArea, SetDeathArea);
      // Self position, zoom setup and focus arrive as Vector3 payloads; the other events arrive as
      // boxed objects that each handler casts.
      _binder.AddListenerVector3(EFullScreenMapLogicUnit.SetSelfPosition, SetSelfPosition);
      _binder.AddListenerVector3(EFullScreenMapLogicUnit.ZoomInitialize, ZoomInitialize);
      _binder.AddListenerVector3(EFullScreenMapLogicUnit.SetFocusOnPoint, SetFocusOnPoint);
      
      _buttonClose.onClick.AddListener(() =>
      {
        _binder.InvokeEvent(EFullScreenMapLogicUnit.ButtonClosePressed);
      });
      
      _buttonLocation.onClick.AddListener(() =>
      {
        binder.InvokeEvent(EFullScreenMapLogicUnit.ButtonLocationPressed);
      });
    }

    void SetFocusOnPoint(Vector3 point)
    {
      // Offsets the map so the given fraction lands at the panel anchor. For point x 0.75 on a
      // 1000-wide map at scale 2, x is (0.5-0.75)*1000*2 = -500, which shifts the map left by a
      // quarter of its scaled width.
      _imageMap.rectTransform.anchoredPosition = new Vector2
      (
        (0.5f - point.x) * _imageMap.rectTransform.sizeDelta.x * _mapScale, 
        (0.5f - point.y) * _imageMap.rectTransform.sizeDelta.y * _mapScale
      );
    }

    void Show(object someObject)
    {
      _canvasGroup.alpha = 1f;
      _canvasGroup.blocksRaycasts = true;
    }

    void Close(object someObject)
    {
      _canvasGroup.alpha = 0f;
      _canvasGroup.blocksRaycasts = false;
    }

    void ZoomInitialize(Vector3 initVector)
    {
      // The vector packs the slider minimum, maximum and start value into x, y and z.
      _mapZoomView.Initialization(initVector.x, initVector.y, initVector.z);
      // Drags report OnZoomChanging for each value, and pointer release or a step button reports
      // OnZoomChanged; both are forwarded to the logic with the zoom value.
      _mapZoomView.OnZoomChanging += delegate(Single value)
      {
        _binder.InvokeEvent(EFullScreenMapLogicUnit.OnZoomChanging, value);
      };
      _mapZoomView.OnZoomChanged += delegate(Single value)
      {
        _binder.InvokeEvent(EFullScreenMapLogicUnit.OnZoomChanged, value);
      };
    }

    void SetMapScale(object someObject)
    {
      // The payload must be a boxed Single, or the unboxing cast throws.
      Single mapScale = (Single) someObject;
      Vector2 anchoredPosition = _imageMap.rectTransform.anchoredPosition;
      // Multiplying the anchored offset by the ratio of new to old scale keeps the same map point
      // under the anchor. Going from scale 1 to 2 turns an offset of (-100, 40) into (-200, 80).
      Single proportion = mapScale / _mapScale;
      _mapScale = mapScale;
      _imageMap.transform.localScale = Vector3.one * mapScale;
      _imageMap.rectTransform.anchoredPosition = anchoredPosition * proportion;
    }

    void SetPointScale(object someObject)
    {
      Single pointScale = (Single) someObject;
      // Only the player's own marker is rescaled here. Added points are children of the map image
      // and follow its scale.
      _pointSelf.SetScale(pointScale);
    }

    void AddPoint(object someObject)
    {
      MapPointView point = someObject as MapPointView;
      // Zero anchors measure anchoredPosition from the map image's lower-left corner, which is
      // what SetPointPosition's fraction-times-size values expect.
      point.RectTransform.anchorMin = Vector2.zero;
      point.RectTransform.anchorMax = Vector2.zero;
      // Parenting makes the point follow the map's pan and zoom. Scale is then reset to one
      // because SetParent keeps the world transform by default.
      point.transform.SetParent(_imageMap.transform);
      point.transform.localScale = Vector3.one;
    }

    void SetDeathArea(object someObject)
    {
      DeathAreaInfo deathAreaData = someObject as DeathAreaInfo;
      SetPointPosition(_imageDeathArea.rectTransform, deathAreaData.Position);
      SetPointPosition(_rectDirection, deathAreaData.DirectionPosition);
      // Radius and direction length are fractions of the map width. A radius of 0.1 on a 1000-wide
      // map gives a 100 by 100 rect.
      _imageDeathArea.rectTransform.sizeDelta = Vector2.one * deathAreaData.Radius * _mapSize.x;
      _rectDirection.sizeDelta = new Vector2(deathAreaData.DirectionLength * _mapSize.x, _rectDirection.sizeDelta.y);
      // The direction rect keeps its height and is rotated about z by DirectionAngle degrees.
      _rectDirection.localEulerAngles = new Vector3(0, 0, deathAreaData.DirectionAngle);
    }

    void SetSelfPosition(Vector3 delta)
    {
      // z carries the heading; x and y carry the position fraction.
      _pointSelf.SetRotate(delta.z);
      SetPointPosition(_pointSelf.RectTransform, delta);
    }

    void SetPointPosition(RectTransform rect, Vector3 delta)
    {
      // Converts map fractions to pixels inside the map image, ignoring z. For example, (0.25,
      // 0.5) on a 1000 by 800 image gives (250, 400).
      Vector2 point = new Vector2(delta.x * _mapSize.x, delta.y * _mapSize.y);
      rect.anchoredPosition = point;
    }

    void SetPointPosition(object someObject)
    {
      // The Vector2 converts implicitly to a Vector3 with z 0 for the shared overload.
      KeyValuePair<MapPointView, Vector2> data = (KeyValuePair<MapPointView, Vector2>) someObject;
      SetPointPosition(data.Key.RectTransform, data.Value);
    }

    void SetDeathAreaEnable(object someObject)
    {
      Boolean state = (Boolean) someObject;
      _imageDeathArea.enabled = state;
      // The area only disables its Image, while the direction indicator deactivates its whole
      // GameObject.
      _rectDirection.gameObject.SetActive(state);
    }

    public void OnDestroy()
    {
      // If BinderInitialize never ran, there is no binder to release.
      if (_binder == null)
      {
        return;
      }
      
      _binder.Dispose();
    }
  }
}
