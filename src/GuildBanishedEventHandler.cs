/// <summary>
/// Handles a guild banishment event pushed by the server. It logs the event code, then, if a
/// controller was supplied, decodes the raw EventBody parameter into the banished event body and
/// gives it to the controller's banishment method.
/// </summary>
public class GuildBanishedEventHandler : PhotonEventHandler
{

	GameUIController _controller;

	public GuildBanishedEventHandler(GameUIController controller) : base(null)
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
		UnityEngine.Debug.Log("SEBGuildBanishedEventBody::OnHandleEvent : " + eventData.Code);

		// With no controller, the event is only logged and its body is never decoded.
		if(_controller != null)
		{
			var body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBGuildBanishedEventBody>((byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);
			_controller.ResponseGuildBanishedEvent(body);

		}
		
		
	
		
	}

	

}
