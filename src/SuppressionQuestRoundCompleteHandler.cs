/*
 * Handles the reply when a suppression quest round completes. The body is decoded for every reply,
 * then passed to ResponseSuppressionQuestRoundComplete only on code 0, and the error branch is
 * empty.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class SuppressionQuestRoundCompleteHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public SuppressionQuestRoundCompleteHandler(GameUIController controller)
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
		UnityEngine.Debug.Log("SuppressionQuestRoundComplete::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);
		// Decoding comes before the code check, so error replies must carry the body parameter
		// too.
		SuppressionQuestRoundCompleteResponseBody responseBody = 
			Body.DeserializeRaw<SuppressionQuestRoundCompleteResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

		if(response.ReturnCode == 0) //success
		{	
			_controller.ResponseSuppressionQuestRoundComplete(responseBody);	
		}else //error
		{

		}
	}
}
