// Stand-in for Unity's Transform: the parent/child hierarchy with local and world position,
// rotation and scale; setting the parent keeps the world pose, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentField;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		[NonSerialized] internal Vector3 localPositionField;
		[NonSerialized] internal Quaternion localRotationField = Quaternion.identity;
		[NonSerialized] internal Vector3 localScaleField = new Vector3(1, 1, 1);

		public Vector3 localPosition
		{
			get { return localPositionField; }
			set { localPositionField = value; }
		}

		public Quaternion localRotation
		{
			get { return localRotationField; }
			set { localRotationField = value; }
		}

		public Vector3 localScale
		{
			get { return localScaleField; }
			set { localScaleField = value; }
		}

		public Vector3 position
		{
			get { return parentField == null ? localPositionField : parentField.TransformPoint(localPositionField); }
			set { localPositionField = parentField == null ? value : parentField.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentField == null ? localRotationField : parentField.rotation * localRotationField; }
			set { localRotationField = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotationField.eulerAngles; }
			set { localRotationField = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScaleField;
				return parentField == null ? s : Vector3.Scale(parentField.lossyScale, s);
			}
		}

		/// <summary>
		/// This property is write-only here; in Unity, Transform.up can also be read to get the
		/// rotated up axis.
		/// </summary>
		public Vector3 up
		{
			set
			{
				Vector3 to = value.normalized;
				Vector3 axis = Vector3.Cross(Vector3.up, to);
				float angle = Mathf.Atan2(axis.magnitude, Vector3.Dot(Vector3.up, to)) * Mathf.Rad2Deg;
				rotation = axis.sqrMagnitude > 1e-12f ? Quaternion.AngleAxis(angle, axis.normalized)
					: angle > 90 ? Quaternion.Euler(180, 0, 0) : Quaternion.identity;
			}
		}

		/// <summary>
		/// This is read-only here, as is right below; in Unity, both forward and right can also be
		/// set to turn the transform.
		/// </summary>
		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Transform parent
		{
			get { return parentField; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			for (Transform t = newParent; t != null; t = t.parentField)
			{
				if (t == this)
				{
					// As in Unity: an object can't become a child of itself or of its own children.
					Debug.LogError("Cannot make " + name + " a child of its own child " + newParent.name);
					return;
				}
			}
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if (parentField != null)
			{
				parentField.children.Remove(this);
			}
			parentField = newParent;
			if (newParent != null)
			{
				newParent.children.Add(this);
			}
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				if (newParent != null)
				{
					Vector3 p = newParent.lossyScale;
					localScaleField = new Vector3(Div(scale.x, p.x), Div(scale.y, p.y), Div(scale.z, p.z));
				}
				else
				{
					localScaleField = scale;
				}
			}
		}

		static float Div(float a, float b)
		{
			return b == 0 ? 0 : a / b;
		}

		/// <summary>
		/// This is internal here, along with InverseTransformPoint and TransformDirection, whereas
		/// all three are public in Unity.
		/// </summary>
		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPositionField + localRotationField * Vector3.Scale(localScaleField, p);
			return parentField == null ? local : parentField.TransformPoint(local);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = parentField == null ? p : parentField.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotationField) * (inParent - localPositionField);
			return new Vector3(Div(v.x, localScaleField.x), Div(v.y, localScaleField.y), Div(v.z, localScaleField.z));
		}

		internal Vector3 TransformDirection(Vector3 d)
		{
			return rotation * d;
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			// An index out of range throws the list's ArgumentOutOfRangeException; Unity's
			// GetChild throws a UnityException instead.
			return children[index];
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null)
				{
					return null;
				}
			}
			return t;
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0)
			{
				rotation = Quaternion.LookRotation(dir, Vector3.up);
			}
		}

		public void Translate(Vector3 translation)
		{
			position = position + TransformDirection(translation);
		}

		public void Rotate(Vector3 eulers)
		{
			localRotationField = localRotationField * Quaternion.Euler(eulers);
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(children).GetEnumerator();
		}
	}
}
