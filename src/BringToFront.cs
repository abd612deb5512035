/*
 * Each time the object is enabled it becomes the last sibling, so a UI element draws above its
 * siblings.
 */
using UnityEngine;

public class BringToFront : MonoBehaviour
{
	void OnEnable()
	{
		transform.SetAsLastSibling();
	}
}
