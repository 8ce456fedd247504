// Stand-in for UnityEngine.RectTransform: a Transform with stored UI layout values (anchors, pivot, size) and Unity's rect maths.
using System;

namespace UnityEngine
{
	/// <summary>Transform of a UI element: anchors, pivot and size delta relative to the parent rectangle.</summary>
	public partial class RectTransform : Transform
	{
		private Vector2 mAnchorMin = new Vector2(0.5f, 0.5f);
		private Vector2 mAnchorMax = new Vector2(0.5f, 0.5f);
		private Vector2 mPivot = new Vector2(0.5f, 0.5f);
		private Vector2 mSizeDelta = new Vector2(100f, 100f);

		protected RectTransform()
		{
		}

		private Vector2 ParentSize
		{
			get
			{
				RectTransform p = mParent as RectTransform;
				return p == null ? Vector2.zero : p.rect.size;
			}
		}

		/// <summary>Where the pivot sits (in the parent's local space) when anchoredPosition is zero.</summary>
		private Vector2 AnchorReference
		{
			get
			{
				RectTransform p = mParent as RectTransform;
				if (p == null)
				{
					return Vector2.zero;
				}
				Rect pr = p.rect;
				Vector2 anchor = mAnchorMin + Vector2.Scale(mAnchorMax - mAnchorMin, mPivot);
				return pr.min + Vector2.Scale(pr.size, anchor);
			}
		}

		public Vector2 sizeDelta
		{
			get { return mSizeDelta; }
			set { mSizeDelta = value; }
		}

		/// <summary>Pivot position relative to the anchor reference point.</summary>
		public Vector2 anchoredPosition
		{
			get
			{
				Vector2 reference = AnchorReference;
				return new Vector2(mLocalPosition.x - reference.x, mLocalPosition.y - reference.y);
			}
			set
			{
				Vector2 reference = AnchorReference;
				localPosition = new Vector3(value.x + reference.x, value.y + reference.y, mLocalPosition.z);
			}
		}

		/// <summary>The rectangle in local space (origin at the pivot).</summary>
		public Rect rect
		{
			get
			{
				Vector2 size = mSizeDelta + Vector2.Scale(ParentSize, mAnchorMax - mAnchorMin);
				return new Rect(-mPivot.x * size.x, -mPivot.y * size.y, size.x, size.y);
			}
		}

		/// <summary>Upper-right corner relative to the upper-right anchor.</summary>
		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(mSizeDelta, Vector2.one - mPivot); }
			set
			{
				Vector2 offset = value - (anchoredPosition + Vector2.Scale(mSizeDelta, Vector2.one - mPivot));
				mSizeDelta += offset;
				anchoredPosition += Vector2.Scale(offset, mPivot);
			}
		}
	}
}
