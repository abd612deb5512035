/// <summary>
/// Handles a guild disband cancellation event pushed by the server. It logs the event code, then,
/// if a controller was supplied, decodes the raw EventBody parameter and passes it to the
/// controller's disband-cancel event method.
/// </summary>
public class GuildDisbandCancelEventHandler : PhotonEventHandler
{

	GameUIController _controller;

	public GuildDisbandCancelEventHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}

	public override byte Code {
		get {
			return 0;
		}
	}
	
	public override int? SubCode {
        get {
            return base.SubCode;
        }
    }

	public override void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
	{
		UnityEngine.Debug.Log("SEBGuildDisbandCancelEventBody::OnHandleEvent : " + eventData.Code);

		// Without a controller, the event is logged but its body is never decoded.
		if(_controller != null)
		{
			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBGuildDisbandCancelEventBody>((byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);
			_controller.ResponseGuildDisbandCancelEvent(body);

		}
		
		
	
		
	}

	

}
