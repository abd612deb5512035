/*
 * Handles the reply to a Field of Honor ranking cheer. On code 0 the body is decoded as a
 * SendFieldOfHonorRankingCheerResponseBody and passed to the controller, and the empty else leaves
 * every failure code with just the log line.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class SendFieldOfHonorCheerHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public SendFieldOfHonorCheerHandler(GameUIController controller)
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
		UnityEngine.Debug.Log("SendFieldOfHonorCheerHandler::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);
		
		if(response.ReturnCode == 0) 
		{
			SendFieldOfHonorRankingCheerResponseBody body = Body.DeserializeRaw<SendFieldOfHonorRankingCheerResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseSendFieldOfHonorRankingCheer(body);
	
		}
		else
		{

		}
	}
}
