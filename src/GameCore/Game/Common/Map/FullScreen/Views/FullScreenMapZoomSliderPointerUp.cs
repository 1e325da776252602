/*
 * Raises OnSliderUp when a pointer is released on this object, so a slider drag can be committed
 * once.
 */
namespace GameCore.Game.Common.Map.FullScreen.Views
{
  using System;
  using UnityEngine;
  using UnityEngine.EventSystems;

  public class FullScreenMapZoomSliderPointerUp : MonoBehaviour, IPointerUpHandler
  {
    public event Action OnSliderUp;

    public void OnPointerUp(PointerEventData eventData)
    {
      if (OnSliderUp == null)
      {
        return;
      }
      
      OnSliderUp.Invoke();
    }
  }
}
