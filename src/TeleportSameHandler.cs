/*
 * Handles the TeleportSame reply. Unlike the other handlers here, it passes its controller to the
 * base constructor and logs nothing. On code 0 it starts the loading display before it decodes the
 * body for ReceiveTeleportSame.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class TeleportSameHandler : PhotonOperationHandler
{
	private InGameController _controller;
	public TeleportSameHandler(InGameController controller)
			:base(controller)
	{
		_controller = controller;
	}
	
	public override byte Code
	{
		get { return 0; }
	}
		
	
	public override void OnHandleResponse(OperationResponse response)
	{
		if(response.ReturnCode == 0)
		{
			((InGame)_controller.ControlledView).gameUI.StartLoadingDisplay();
			TeleportSameResponseBody body = Body.DeserializeRaw<TeleportSameResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ReceiveTeleportSame(body);
		}
		else
		{
		}
	}
}
