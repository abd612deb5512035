/*
 * Handles the bead socket extend response. On return code 0 only the body's dia value, not the
 * whole body, is passed to ResponseBeadSocketExtend on the game UI controller. Other codes leave
 * the controller uncalled, with only the log line as a trace.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class BeadSocketExtendHandler : PhotonOperationHandler
{
    GameUIController _controller;
	
    public BeadSocketExtendHandler(GameUIController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("BeadSocketExtendHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// if response code == Success
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.BeadSocketExtendResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.BeadSocketExtendResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseBeadSocketExtend(body.dia);
        }
        else
        {

        }
	}
}
