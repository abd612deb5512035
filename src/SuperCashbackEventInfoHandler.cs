/*
 * Handles the reply with super cashback event info. On code 0 the body is decoded and passed to
 * ReceiveSuperCashbackEventInfo, and failure codes never reach the controller.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class SuperCashbackEventInfoHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public SuperCashbackEventInfoHandler(GameUIController controller)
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
		UnityEngine.Debug.Log("SuperCashbackEventInfoHandler::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);
		
		if(response.ReturnCode == 0)
		{
			SuperCashbackEventInfoResponseBody body = Body.DeserializeRaw<SuperCashbackEventInfoResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ReceiveSuperCashbackEventInfo(body);
		}
	}
}
