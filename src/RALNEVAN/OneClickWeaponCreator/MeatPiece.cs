using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	/// <summary>
	/// A piece of an enemy's body that a gore death frees and resurrection puts back.
	/// </summary>
	[RequireComponent(typeof(Rigidbody))]
	public class MeatPiece : MonoBehaviour
	{
		//--------[BASE]
		Transform baseParent;
		Vector3 baseLocalPosition;
		Quaternion baseLocalRotation;

		//--------[AWAKE]
		void Awake()
		{
			baseParent = transform.parent;
			baseLocalPosition = transform.localPosition;
			baseLocalRotation = transform.localRotation;
		}

		//--------[FREE]
		/// <summary>
		/// Leaves the body and flies at speed away from the hit point p.
		/// </summary>
		public void Free(Vector3 o, Vector3 p, float speed)
		{
			transform.parent = null;
			GetComponent<Rigidbody>().isKinematic = false;
			GetComponent<Rigidbody>().velocity = speed * (transform.position - p).normalized;
		}

		//--------[PARENTIZE]
		public void Parentize()
		{
			transform.parent = baseParent;
			transform.localPosition = baseLocalPosition;
			transform.localRotation = baseLocalRotation;
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			GetComponent<Rigidbody>().isKinematic = true;
		}
	}
}
