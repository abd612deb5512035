/// <summary>
/// Processes the reply to a guild member grade change. Success decodes the response body and hands
/// it to the controller. Every other return code is passed to the controller's grade-change failure
/// method.
/// </summary>
public class GuildChangeMemberGradeHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildChangeMemberGradeHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}

	public override byte Code {
		get {
			return 0;
		}
	}

	public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
	{
		UnityEngine.Debug.Log("GuildChangeMemberGradeHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		if(response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
		{
            

			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildChangeMemberGradeResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
            _controller.ResponseGuildChangeMemberGrade(body);
		}
		else
		{
			// No code is filtered here: the raw short return code goes through unchanged, whatever
			// its value.
			_controller.GuildChangeMemberGradeFail(response.ReturnCode);		
		}
		
	}
	
}
