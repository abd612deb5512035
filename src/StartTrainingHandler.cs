using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

// D -> C
public class StartTrainingHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public StartTrainingHandler(GameUIController controller)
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
		UnityEngine.Debug.Log("StartTrainingHandler::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);
		
		// The body is decoded but never used; it is decoded only on success, as a failure reply may
		// carry no parameter 0x02.
		StartTrainingResponseBody body = response.ReturnCode == 0 ? Body.DeserializeRaw<StartTrainingResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]) : default(StartTrainingResponseBody);
		if(response.ReturnCode == 0)
		{
			// Training start is confirmed with no data from the reply.
			_controller.ResponseStartTraining();
		}
	}
}
