/*
 * Logs the server's town-exit response, then calls ExitTownEvent on the handler's controller when
 * it is a TownController, whatever the return code.
 */
using ClientCommon;
using ExitGames.Client.Photon;

public class ExitTownHandler : PhotonOperationHandler
{
	public ExitTownHandler(TownController controller) : base(controller) { }

	public override byte Code { get { return 0; } }

	public override void OnHandleResponse(OperationResponse response)
	{
		UnityEngine.Debug.Log("ExitTownHandler::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);
		TownController controller = base.Controller as TownController;
		if(controller != null)
		{
			controller.ExitTownEvent();
		}

	}
}
