/*
 * Handles the reply to assigning stat points. The body is decoded for every reply, and on code 0
 * its four stat values and its point total go to UpdateCharacterStats.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class SetStatHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public SetStatHandler(GameUIController controller)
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
		UnityEngine.Debug.Log("SetStatHandler::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);
		
		SetStatResponseBody body = Body.DeserializeRaw<SetStatResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
		if(response.ReturnCode == 0)
		{
			// The last argument is a fixed -1, not a value taken from the body.
			_controller.UpdateCharacterStats(
						body.statStrength, body.statAgility
						, body.statStamina, body.statIntelligence
						, body.statPoint, -1);

		}
		else
		{

		}
	}
}
