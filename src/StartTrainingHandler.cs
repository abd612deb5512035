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
		
		// The body is decoded but never used; decoding still needs parameter 0x02 on every reply.
		StartTrainingResponseBody body = Body.DeserializeRaw<StartTrainingResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
		if(response.ReturnCode == 0)
		{
			// Training start is confirmed with no data from the reply.
			_controller.ResponseStartTraining();
		}
	}
}
