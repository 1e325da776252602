// Stand-in for Unity's UnityEngine.RectTransform (not the real engine): plain layout data; anchoredPosition is the local x/y.
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		internal RectTransform()
		{
		}

		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

		/// <summary>
		/// In Unity, anchoredPosition is the pivot's offset from the anchors' reference point, so
		/// it differs from localPosition unless the anchors sit at the parent's pivot.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get => localPosition;
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}

		public Vector3 anchoredPosition3D
		{
			get => localPosition;
			set => localPosition = value;
		}

		public Vector2 offsetMin
		{
			get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
			set
			{
				Vector2 offset = value - offsetMin;
				sizeDelta -= offset;
				anchoredPosition += Vector2.Scale(offset, Vector2.one - pivot);
			}
		}

		public Vector2 offsetMax
		{
			get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
			set
			{
				Vector2 offset = value - offsetMax;
				sizeDelta += offset;
				anchoredPosition += Vector2.Scale(offset, pivot);
			}
		}

		public Rect rect
		{
			get
			{
				Vector2 parentSize = parent is RectTransform rectParent ? rectParent.rect.size : new Vector2(Screen.width, Screen.height);
				float width = sizeDelta.x + (anchorMax.x - anchorMin.x) * parentSize.x;
				float height = sizeDelta.y + (anchorMax.y - anchorMin.y) * parentSize.y;
				return new Rect(-pivot.x * width, -pivot.y * height, width, height);
			}
		}

		public void SetSizeWithCurrentAnchors(RectTransform.Axis axis, float size)
		{
			Vector2 parentSize = parent is RectTransform rectParent ? rectParent.rect.size : new Vector2(Screen.width, Screen.height);
			Vector2 delta = sizeDelta;
			int i = (int)axis;
			delta[i] = size - (anchorMax[i] - anchorMin[i]) * parentSize[i];
			sizeDelta = delta;
		}

		public void GetLocalCorners(Vector3[] fourCornersArray)
		{
			// An array shorter than four throws here, while Unity logs an error and returns.
			Rect r = rect;
			fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
			fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
			fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
			fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
		}

		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			GetLocalCorners(fourCornersArray);
			for (int i = 0; i < 4; i++)
				fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
		}

		internal override void CopyFrom(Transform source)
		{
			base.CopyFrom(source);
			if (source is RectTransform rectSource)
			{
				anchorMin = rectSource.anchorMin;
				anchorMax = rectSource.anchorMax;
				pivot = rectSource.pivot;
				sizeDelta = rectSource.sizeDelta;
			}
		}

		public enum Axis
		{
			Horizontal,
			Vertical
		}
	}
}
