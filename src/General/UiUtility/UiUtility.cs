/*
 * Converts a RectTransform into a Rect of its world-space corners, bottom-left origin and size,
 * using one reused corner buffer.
 */
using UnityEngine;

namespace General.UiUtility {
    public class UiUtility : IUiUtility {
        private readonly Vector3[] _corners = new Vector3[4];

        public Rect GetScreenCoordinates(RectTransform uiElement) {
            uiElement.GetWorldCorners(_corners);
            // GetWorldCorners fills bottom-left, top-left, top-right, then bottom-right, so
            // indices 0 and 2 give the opposite corners.
            return new Rect(_corners[0].x, _corners[0].y, _corners[2].x - _corners[0].x, _corners[2].y - _corners[0].y);
        }
    }
}
