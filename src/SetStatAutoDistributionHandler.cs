/*
 * Handles the reply to the stat auto-distribution setting. The body is decoded only when the body
 * parameter is present, and UpdateStatAutoDistribution is then called for every reply.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

// D -> C
public class SetStatAutoDistributionHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public SetStatAutoDistributionHandler(GameUIController controller)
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
		UnityEngine.Debug.Log("SetStatAutoDistributionHandler::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);
		
		if(response.Parameters[(byte)ParameterCode.Body] != null)
		{
			SetStatAutoDistributionResponseBody body = Body.DeserializeRaw<SetStatAutoDistributionResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
		}
	
		// This call takes nothing from the reply and runs on success and failure alike.
		_controller.UpdateStatAutoDistribution();
	}
}
