/*
 * Logs the return code and debug message of the response and does nothing else. The success branch
 * is empty, so no state or UI changes on any return code.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class AutomaticUseHpPotionHandler : PhotonOperationHandler
{
    GameUIController _controller;

	
    public AutomaticUseHpPotionHandler(GameUIController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("AutomaticUseHpPotionHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// if response code == Success
        if (response.ReturnCode == 0)
        {
        }
	}
}
