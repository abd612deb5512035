/*
 * Handles the reply to sending a cheer by branching on the return code. Code 101 reports a missing
 * character to the controller, code 102 returns with nothing done, and code 0 decodes the body for
 * ResponseCheer.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class SendCheerHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public SendCheerHandler(GameUIController controller)
		:base(null)
	{
		_controller = controller;
	}
	
	public override byte Code
	{
		get { return 0; }
	}
		
	
	public override void OnHandleResponse(OperationResponse response)
	{
		UnityEngine.Debug.Log("SendCheerHandler::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);
		
		if(response.ReturnCode == 101)	// Invalid character id
		{			
			_controller.NotFoundCharacter();
		}
		else if(response.ReturnCode == 102)	// overflow cheer count
		{
			return;

		}
		else if(response.ReturnCode == 0) 
		{
			// The body is decoded only inside this success branch, so failure replies never need
			// the body parameter.
			SendCheerResponseBody body = Body.DeserializeRaw<SendCheerResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseCheer(body);
	
		}
	}
}
