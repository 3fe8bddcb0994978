/*
 * Keeps at most one instantiated child per attachment point, replacing it only when a different
 * prefab is passed and parenting the new instance with an identity local transform.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	private GameObject mPrefab;
	private GameObject mChild;

	public GameObject Attach(GameObject prefab)
	{
		// Passing the current prefab again keeps the existing child and returns it without
		// re-instantiating.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			if (mChild != null)
			{
				Destroy(mChild);
			}

			if (mPrefab != null)
			{
				Transform parent = transform;
				mChild = Instantiate(mPrefab, parent.position, parent.rotation) as GameObject;

				Transform child = mChild.transform;
				child.parent = parent;
				child.localPosition = Vector3.zero;
				child.localRotation = Quaternion.identity;
				child.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
