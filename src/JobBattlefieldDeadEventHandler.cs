using UnityEngine;
using ClientCommon.ServerEventBody;

/// <summary>
/// Empty MonoBehaviour with no behaviour yet.
/// </summary>
public class JobBattlefieldDeadEventHandler : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
