/*
 * Draws the minimap. It scrolls the map texture's UV rect to follow the player and places
 * character markers and the death area inside _rectWindow from radar units. A click on the radar
 * is forwarded to the logic. SetMapSize has to arrive before the placement events, since
 * _windowSize and _windowCenter stay zero until then.
 */
namespace GameCore.Game.Common.Map.Radar.View
{
  using System;
  using Data;
  using Enums;
  using UnityEngine;
  using UnityEngine.UI;
  using Engine.LBV.Interfaces;
  using GameCore.Game.Common.Map.View;

  public class RadarView : MonoBehaviour, IView<ERadarLogicUnit>
	{
		[SerializeField]
		private Image _imageDeathArea;

		[SerializeField]
		private RawImage _imageMap;

		[SerializeField]
		private Button _buttonMap;

		[SerializeField]
		private RectTransform _rectWindow;

		[SerializeField]
		private MapPointView _radarView;

		Vector2 _windowSize;

		Vector2 _windowCenter;

		IBinder<ERadarLogicUnit> _binder;

		public void BinderInitialize(IBinder<ERadarLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(ERadarLogicUnit.Add, Add);
			_binder.AddListenerObject(ERadarLogicUnit.SetDeathAreaEnable, SetDeathAreaEnable);
			_binder.AddListenerObject(ERadarLogicUnit.SetPointsData, SetPointPosition);
			_binder.AddListenerVector2(ERadarLogicUnit.SetMapSize, SetMapSize);
			_binder.AddListenerVector3(ERadarLogicUnit.SetDeathArea, SetDeathArea);
			_binder.AddListenerVector3(ERadarLogicUnit.SetRadarPosition, SetRadarPosition);
			_buttonMap.onClick.AddListener(() =>
			{
				_binder.InvokeEvent(ERadarLogicUnit.OnClickRadar);
			});
		}

		void Add(System.Object someObject)
		{
			MapPointView point = someObject as MapPointView;
			point.transform.SetParent(_rectWindow);
			point.transform.localScale = Vector3.one;
		}

		void SetPointPosition(System.Object someObject)
		{
			RadarPointsData radarPointsData = someObject as RadarPointsData;
			foreach(var v in radarPointsData.ShowedPoints)
			{
				// One radar unit reaches the window edge. In a 200 by 200 window, (0.4, 0.8) lands
				// at (40, 80) from the window pivot.
				Vector2 half = _windowSize * 0.5f;
				Vector2 delta = v.Value;
				v.Key.transform.localPosition = new Vector3(half.x * delta.x, half.y * delta.y);
				v.Key.IsActive = true;
				v.Key.SetShow(true);
			}
			foreach (var v in radarPointsData.HiddenPoints)
			{
				v.IsActive = false;
				v.SetShow(false);
			}
		}

		void SetRadarPosition(Vector3 delta)
		{
			Rect deltaPosition = _imageMap.uvRect;
			// Subtracting half the UV size centers the player's map fraction in the window. With
			// UV width 0.1 and the player at 0.25, the rect starts at 0.2.
			deltaPosition.x = delta.x - _windowCenter.x;
			deltaPosition.y = delta.y - _windowCenter.y;
			_imageMap.uvRect = deltaPosition;
			_radarView.SetRotate(delta.z);
		}

		void SetDeathArea(Vector3 point)
		{
			Vector2 half = _windowSize * 0.5f;
			_imageDeathArea.transform.localPosition = new Vector3(half.x * point.x, half.y * point.y);
			_imageDeathArea.enabled = true;
			// The diameter in radar units times half the window width gives the pixel size, on the
			// same scale as marker positions; z 1 fills half the window width.
			_imageDeathArea.rectTransform.sizeDelta = Vector2.one * point.z * _windowSize.x * 0.5f ;
		}

		void SetMapSize(Vector2 rectSize)
		{
			Rect mapUvRect = _imageMap.uvRect;
			mapUvRect.width = rectSize.x;
			mapUvRect.height = rectSize.y;
			_imageMap.uvRect = mapUvRect;
			_windowCenter = rectSize * 0.5f;
			// The window size is read only here, so later resizes of _rectWindow take effect only
			// when SetMapSize runs again.
			_windowSize = new Vector2(_rectWindow.rect.width, _rectWindow.rect.height);
		}

		void SetDeathAreaEnable(System.Object someObject)
		{
			_imageDeathArea.enabled = (Boolean)someObject;
		}

		public void OnDestroy()
		{
			if(_binder == null)
			{
				return;
			}
			_binder.Dispose();
		}


  }
}
