using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

/// <summary>
/// Passes the bead making step change to the UI on success; errors are ignored.
/// </summary>
public class BeadMakeStepChangeHandler : PhotonOperationHandler
{
    GameUIController _controller;
	
    public BeadMakeStepChangeHandler(GameUIController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return RequestCode.ReqCodeBeadMakeStepChange; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("BeadMakeStepChangeHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// if response code == Success
        if (response.ReturnCode == 0)
        {
            CommandBody.BeadMakeStepChangeResponseBody body = Body.DeserializeRaw<CommandBody.BeadMakeStepChangeResponseBody>((byte[])response.Parameters[ParameterKey.ResponseBody]);
            _controller.ResponseBeadMakeStepChange(body);
        }
        else
        {

        }
	}
}
