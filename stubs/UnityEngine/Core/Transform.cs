// Stand-in for UnityEngine.Transform: the parent/child hierarchy, sibling order and TRS maths (world = parent chain).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Position, rotation and scale of a GameObject relative to its parent, and the hierarchy.</summary>
	public partial class Transform : Component, IEnumerable
	{
		[NonSerialized]
		internal Vector3 mLocalPosition = Vector3.zero;
		[NonSerialized]
		internal Quaternion mLocalRotation = Quaternion.identity;
		[NonSerialized]
		internal Vector3 mLocalScale = Vector3.one;
		[NonSerialized]
		internal Transform mParent;
		[NonSerialized]
		internal readonly List<Transform> mChildren = new List<Transform>();

		protected Transform()
		{
		}

		public Vector3 localPosition
		{
			get { return mLocalPosition; }
			set { mLocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return mLocalRotation; }
			set { mLocalRotation = value.normalized; }
		}

		public Vector3 localScale
		{
			get { return mLocalScale; }
			set { mLocalScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return mLocalRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		/// <summary>World position.</summary>
		public Vector3 position
		{
			get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
			set { localPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}

		/// <summary>World rotation.</summary>
		public Quaternion rotation
		{
			get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
		}

		/// <summary>Approximate world scale (product of the scales up the chain).</summary>
		public Vector3 lossyScale
		{
			get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		/// <summary>Local point to world space.</summary>
		public Vector3 TransformPoint(Vector3 pPosition)
		{
			Vector3 p = mLocalRotation * Vector3.Scale(pPosition, mLocalScale) + mLocalPosition;
			return mParent == null ? p : mParent.TransformPoint(p);
		}

		/// <summary>World point to local space.</summary>
		public Vector3 InverseTransformPoint(Vector3 pPosition)
		{
			Vector3 p = mParent == null ? pPosition : mParent.InverseTransformPoint(pPosition);
			p = Quaternion.Inverse(mLocalRotation) * (p - mLocalPosition);
			return new Vector3(Div(p.x, mLocalScale.x), Div(p.y, mLocalScale.y), Div(p.z, mLocalScale.z));
		}

		private static float Div(float pA, float pB)
		{
			return pB == 0f ? 0f : pA / pB;
		}

		/// <summary>Rotates by pAngle degrees around an axis given in local (Space.Self) or world space.</summary>
		public void Rotate(Vector3 pAxis, float pAngle)
		{
			Rotate(pAxis, pAngle, Space.Self);
		}

		public void Rotate(Vector3 pAxis, float pAngle, Space pRelativeTo)
		{
			Quaternion q = Quaternion.AngleAxis(pAngle, pAxis);
			if (pRelativeTo == Space.Self)
			{
				localRotation = mLocalRotation * q;
			}
			else
			{
				rotation = q * rotation;
			}
		}

		/// <summary>Rotates position and orientation by pAngle degrees around a world axis through pPoint.</summary>
		public void RotateAround(Vector3 pPoint, Vector3 pAxis, float pAngle)
		{
			Quaternion q = Quaternion.AngleAxis(pAngle, pAxis);
			position = pPoint + q * (position - pPoint);
			rotation = q * rotation;
		}

		/// <summary>Turns the forward axis towards a world point (up stays as close to pWorldUp as possible).</summary>
		public void LookAt(Vector3 pWorldPosition)
		{
			LookAt(pWorldPosition, Vector3.up);
		}

		public void LookAt(Vector3 pWorldPosition, Vector3 pWorldUp)
		{
			Vector3 dir = pWorldPosition - position;
			if (dir.sqrMagnitude > 1e-12f)
			{
				rotation = Quaternion.LookRotation(dir, pWorldUp);
			}
		}

		// ----- hierarchy -----

		/// <summary>The parent.</summary>
		public Transform parent
		{
			get { return mParent; }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.mParent != null)
				{
					t = t.mParent;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return mChildren.Count; }
		}

		public void SetParent(Transform pParent)
		{
			SetParent(pParent, true);
		}

		/// <summary>Re-parents; with pWorldPositionStays the world pose is kept, otherwise the local one.</summary>
		public void SetParent(Transform pParent, bool pWorldPositionStays)
		{
			if (pParent == mParent)
			{
				return;
			}
			for (Transform t = pParent; t != null; t = t.mParent)
			{
				if (t == this)
				{
					Debug.LogError("Cannot make a transform a child of itself or of its descendants: " + name);
					return;
				}
			}
			Vector3 worldPosition = Vector3.zero;
			Quaternion worldRotation = Quaternion.identity;
			Vector3 worldScale = Vector3.one;
			if (pWorldPositionStays)
			{
				worldPosition = position;
				worldRotation = rotation;
				worldScale = lossyScale;
			}
			if (mParent != null)
			{
				mParent.mChildren.Remove(this);
			}
			mParent = pParent;
			if (pParent != null)
			{
				pParent.mChildren.Add(this);
			}
			if (pWorldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				if (pParent == null)
				{
					mLocalScale = worldScale;
				}
				else
				{
					Vector3 ps = pParent.lossyScale;
					mLocalScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
				}
			}
			OnParentChanged();
			GameObject go = mGameObject;
			if (pParent != null && pParent.mGameObject.mIsAsset && go.mInScene)
			{
				EngineHost.MakeAsset(go);
			}
			else if (go.mInScene)
			{
				EngineHost.RefreshSubtree(go);
			}
		}

		/// <summary>Hook for Transform subclasses (RectTransform keeps its anchored position).</summary>
		internal virtual void OnParentChanged()
		{
		}

		public Transform GetChild(int pIndex)
		{
			if (pIndex < 0 || pIndex >= mChildren.Count)
			{
				throw new UnityException("Transform child out of bounds");
			}
			return mChildren[pIndex];
		}

		/// <summary>Direct child by name, or a descendant by path "a/b".</summary>
		public Transform Find(string pName)
		{
			if (pName == null)
			{
				return null;
			}
			string[] parts = pName.Split('/');
			Transform current = this;
			foreach (string part in parts)
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform next = null;
				if (part == "..")
				{
					next = current.mParent;
				}
				else
				{
					foreach (Transform child in current.mChildren)
					{
						if (child.name == part)
						{
							next = child;
							break;
						}
					}
				}
				if (next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		public void SetSiblingIndex(int pIndex)
		{
			if (mParent == null)
			{
				return;
			}
			List<Transform> siblings = mParent.mChildren;
			siblings.Remove(this);
			siblings.Insert(Mathf.Clamp(pIndex, 0, siblings.Count), this);
		}

		public void SetAsLastSibling()
		{
			if (mParent != null)
			{
				SetSiblingIndex(mParent.mChildren.Count - 1);
			}
		}

		/// <summary>Enumerates the direct children (a snapshot, so the loop may re-parent them).</summary>
		public IEnumerator GetEnumerator()
		{
			return mChildren.ToArray().GetEnumerator();
		}
	}

	/// <summary>Coordinate space for Rotate.</summary>
	public enum Space
	{
		Self = 1
	}

	/// <summary>Engine error (e.g. a child index out of range).</summary>
	public partial class UnityException : Exception
	{
		public UnityException(string pMessage) : base(pMessage)
		{
		}
	}
}
