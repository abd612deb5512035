/// <summary>
/// Processes the reply to a guild battlefield gold praise request and passes the decoded body to
/// the controller only when the return code is Success.
/// </summary>
public class GuildBattlefieldGoldPraiseHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildBattlefieldGoldPraiseHandler(GameUIController controller) : base(null)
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
		UnityEngine.Debug.Log("GuildBattlefieldGoldPraiseHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		
        // The body is decoded before the return code is checked, so this cast and deserialize also
        // run for failed replies. Their result is then dropped.
        var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildBattlefieldGoldPraiseResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.Body]);
		if(response.ReturnCode == (short)ClientCommon.ReturnCode.Success)
		{
            

            _controller.ResponseGuildBattlefieldGoldPraise(body);
		}
		
	}
	
}
