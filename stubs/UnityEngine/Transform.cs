// Plain stand-in for the Unity engine: Transform, with parent and children, local and world
// position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		Self
	}

	public class Transform : Component, IEnumerable
	{
		private Transform parentTransform;
		private readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 position = this.position;
			Quaternion rotation = this.rotation;
			Vector3 scale = lossyScale;
			bool was = gameObject.activeInHierarchy;
			Detach();
			parentTransform = newParent;
			if (newParent != null)
			{
				newParent.children.Add(this);
			}
			if (worldPositionStays)
			{
				this.position = position;
				this.rotation = rotation;
				Vector3 parentScale = newParent != null ? newParent.lossyScale : Vector3.one;
				localScale = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
			}
			World.ActivationChanged(gameObject, was);
		}

		internal void Detach()
		{
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = null;
		}

		public Transform root
		{
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		/// <summary>A child by name, or a path of names separated by '/'.</summary>
		public Transform Find(string n)
		{
			Transform found = this;
			foreach (string part in n.Split('/'))
			{
				found = found.children.Find(c => c.name == part);
				if (found == null)
				{
					return null;
				}
			}
			return found;
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		/// <summary>
		/// This property is read-only here, as is localEulerAngles; Unity lets both be set.
		/// </summary>
		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Transform FindChild(string n)
		{
			return Find(n);
		}

		/// <summary>Turns the forward toward a world point.</summary>
		public void LookAt(Vector3 worldPosition)
		{
			if (worldPosition != position)
			{
				rotation = Quaternion.LookRotation(worldPosition - position);
			}
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parentTransform == null ? p : parentTransform.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			// relativeTo is ignored, so the turn is always applied in local axes. That matches
			// Unity for Space.Self, the only Space value this stub defines.
			localRotation = localRotation * Quaternion.Euler(eulers);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}
	}
}
