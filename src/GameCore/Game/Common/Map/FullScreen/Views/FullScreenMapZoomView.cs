/*
 * Wraps a zoom slider and two step buttons. Initialization sets the slider range and start value
 * and wires the listeners. After that, each slider value raises OnZoomChanging, and a pointer
 * release or button press raises OnZoomChanged with the current value. OnDestroy clears the button
 * listeners and both events.
 */
namespace GameCore.Game.Common.Map.FullScreen.Views
{
  using System;
  using UnityEngine;
  using UnityEngine.UI;

  public class FullScreenMapZoomView : MonoBehaviour
  {
    /// <summary>
    /// Each button press moves the slider by this amount. Slider clamps the result to its range, so
    /// stepping past the maximum leaves it at the maximum.
    /// </summary>
    public const Single ZoomStep = 0.25f;

    [SerializeField]
    private Button _buttonZoomIn;

    [SerializeField]
    private Button _buttonZoomOut;

    [SerializeField]
    private Slider _sliderZoom;

    [SerializeField]
    private FullScreenMapZoomSliderPointerUp _pointerUp;

    public event Action<Single> OnZoomChanging;

    public event Action<Single> OnZoomChanged;

    public void Initialization(Single minZoom, Single maxZoom, Single valueZoom)
    {
      _sliderZoom.minValue = minZoom;
      _sliderZoom.maxValue = maxZoom;
      _sliderZoom.value = valueZoom;
      _sliderZoom.onValueChanged.AddListener
      (
        delegate(Single value)
        {
          OnZoomChanging.Invoke(value);
        }        
      );
      _pointerUp.OnSliderUp += ZoomChanged;
      _buttonZoomIn.onClick.AddListener(OnZoomIn);
      _buttonZoomOut.onClick.AddListener(OnZoomOut);
    }

    void ZoomChanged()
    {
      if (OnZoomChanged == null)
      {
        return;
      }
      
      OnZoomChanged.Invoke(_sliderZoom.value);    
    }

    void OnZoomOut()
    {
      // When the value actually changes, setting it also fires onValueChanged, so a button press
      // raises OnZoomChanging before OnZoomChanged.
      _sliderZoom.value -= ZoomStep;
      ZoomChanged();
    }

    void OnZoomIn()
    {
      _sliderZoom.value += ZoomStep;
      ZoomChanged();
    }

    void OnDestroy()
    {
      if (_buttonZoomIn != null)
      {
        _buttonZoomIn.onClick.RemoveAllListeners();
      }
      
      if (_buttonZoomOut != null)
      {
        _buttonZoomOut.onClick.RemoveAllListeners();
      }

      OnZoomChanging = null;
      OnZoomChanged = null;
    }
  }
}
