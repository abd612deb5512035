/// <summary>
/// Handles the reply to a GUILD_INVITE_REFUSE request.
/// </summary>
public class GuildInviteRefuseHandler : PhotonOperationHandler
{

	GameUIController _controller;

	public GuildInviteRefuseHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}

	public override byte Code {
		get {
			return (byte)ClientCommon.CommandCode.GUILD_INVITE_REFUSE;
		}
	}

	public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
	{
		UnityEngine.Debug.Log("GuildInviteRefuseHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// Only success is decoded and forwarded. A failure is logged and the interface is not
		// told.
		if(response.ReturnCode == (short)UnityEngine.RappelzRemastered.PacketError.NONE)
		{
            

			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.GuildInviteRefuseResponseBody>((byte[])response.Parameters[(byte)ClientCommon.ParameterCode.BODY]);
            _controller.ResponseGuildInviteRefuse(body);
		}
		else
		{			
		}
		
	}
	
}
