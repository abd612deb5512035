using UnityEngine;

public class HYBillboard : MonoBehaviour
{
	private Transform m_trnfThis = null;
	// Use this for initialization
	void Start ()
	{
		m_trnfThis = transform;
	}
	
	// Update is called once per frame
	void Update()
	{
		// Matches the main camera's rotation instead of pointing at the camera's position, so
		// every billboard faces the same direction. Camera.main is looked up each frame and must
		// not be null.
		m_trnfThis.LookAt(m_trnfThis.position + Camera.main.transform.rotation * Vector3.forward, Camera.main.transform.rotation * Vector3.up);
	}
}
