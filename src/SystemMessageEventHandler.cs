/*
 * Reacts to a system message event from the server. It logs the event code, decodes the EventBody
 * parameter into an SEBSystemMessageEventBody, and passes the whole body to EventSystemMessage
 * with no filtering here.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;

public class SystemMessageEventHandler : PhotonEventHandler
{
	private GameUIController _controller;
	
	// constructor
	public SystemMessageEventHandler(GameUIController controller)
		:base(null)
	{
		_controller = controller;
	}
	
	
	public override byte Code
	{
		get { return 0; }
	}	
	
	public override int? SubCode
	{
		get { return base.SubCode; }
	}
	
	public override void OnHandleEvent(EventData eventData)
	{
		UnityEngine.Debug.Log("SystemMessageEventHandler::OnHandleEvent : "+eventData.Code);
		SEBSystemMessageEventBody body = Body.DeserializeRaw<SEBSystemMessageEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
        
		_controller.EventSystemMessage(body);
	}
}
