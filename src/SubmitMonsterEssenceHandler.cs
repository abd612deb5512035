/*
 * Handles the reply to submitting monster essence. On code 0 the decoded body goes to
 * ResponseSubmitMonsterEssence, code 101 brings up a centered toast, and any other code is only
 * logged.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;


public class SubmitMonsterEssenceHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public SubmitMonsterEssenceHandler(GameUIController controller)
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
		UnityEngine.Debug.Log("SubmitMonsterEssence::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);
				
		// Decoded only on success, as a failure reply may carry no parameter 0x02.
		SubmitMonsterEssenceResponseBody body = response.ReturnCode == 0 ? Body.DeserializeRaw<SubmitMonsterEssenceResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]) : default(SubmitMonsterEssenceResponseBody);
		if(response.ReturnCode == 0)
		{
			_controller.ResponseSubmitMonsterEssence(body);
		}
		else if(response.ReturnCode == 101)
		{
			// This is the same text key and toast call that SellInventoryItemHandler uses for its
			// own code 101.
			_controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);			
		}
	}
}
