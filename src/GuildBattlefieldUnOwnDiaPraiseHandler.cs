/// <summary>
/// Processes the reply to a guild battlefield praise request made without owned diamonds. It passes
/// the decoded body to the controller only when the return code is Success.
/// </summary>
public class GuildBattlefieldUnOwnDiaPraiseHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildBattlefieldUnOwnDiaPraiseHandler(GameUIController controller) : base(null)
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
		UnityEngine.Debug.Log("GuildBattlefieldUnOwnDiaPraiseHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		
        // The body is decoded before the return code is checked, so this step runs for failed
        // replies too. Only the Success branch uses the result.
        var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildBattlefieldUnOwnDiaPraiseResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
		if(response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
		{
            

            _controller.ResponseGuildBattlefieldUnOwnDiaPraise(body);
		}
		
	}
	
}
