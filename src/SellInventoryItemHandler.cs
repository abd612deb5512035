/*
 * Handles the reply to selling an inventory item. On code 0 the decoded body goes to
 * ResponseSellInventoryItem, on code 101 a centered toast is shown, and any other code is only
 * logged.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;


public class SellInventoryItemHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public SellInventoryItemHandler(GameUIController controller)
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
		UnityEngine.Debug.Log("SellInventoryItemHandler::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);
		
		// The body is decoded only on success, as a failure reply may carry no parameter 0x02.
		SellInventoryItemResponseBody body = response.ReturnCode == 0 ? Body.DeserializeRaw<SellInventoryItemResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]) : default(SellInventoryItemResponseBody);
		
		// When the code is not 0, body holds the type's default value and is not read below.
		if(response.ReturnCode == 0)
		{
			_controller.ResponseSellInventoryItem(body);
		}
		else if(response.ReturnCode == 101)
		{
			// SubmitMonsterEssenceHandler shows the same text key for its own code 101, and the
			// cashback reward handler uses it for code 102.
			_controller._view.DisplayToastMessage(Config.instance.Dic["A22_TXT_039"], 0, ToastPosition.Center);
		}
	}
}
