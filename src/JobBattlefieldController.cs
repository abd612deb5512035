using UnityEngine;
using ClientCommon.ClientEventBody;
using ClientCommon.ServerEventBody;
using ClientCommon.PacketData;
using ClientCommon;

/// <summary>
/// Empty MonoBehaviour. The using directives are unused.
/// </summary>
public class JobBattlefieldController : MonoBehaviour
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
