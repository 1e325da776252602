/*
 * Maps a UI RectTransform to a Rect of screen coordinates.
 */
using UnityEngine;

namespace General.UiUtility {
    public interface IUiUtility {
        Rect GetScreenCoordinates(RectTransform uiElement);
    }
}
