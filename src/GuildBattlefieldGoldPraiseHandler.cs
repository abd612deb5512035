/// <summary>
/// Handles the reply to a GUILD_BATTLEFIELD_GOLD_PRAISE request.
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
			return (byte)ClientCommon.CommandCode.GUILD_BATTLEFIELD_GOLD_PRAISE;
		}
	}

	public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
	{
		UnityEngine.Debug.Log("GuildBattlefieldGoldPraiseHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		
        // The body is decoded for every reply, failed ones included, so each reply must carry a
        // BODY byte array. Only success forwards it.
        var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildBattlefieldGoldPraiseResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.BODY]);
		if(response.ReturnCode == (short)UnityEngine.RappelzRemastered.PacketError.NONE)
		{
            

            _controller.ResponseGuildBattlefieldGoldPraise(body);
		}
		
	}
	
}
