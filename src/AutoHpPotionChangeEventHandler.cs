/*
 * Reacts to a server event carrying the auto HP potion state by deserializing the event body and
 * passing it to the game UI controller's UpdateAutoHpPotion.
 */
using UnityEngine;
using ClientCommon;
using ClientCommon.ServerEventBody;

public class AutoHpPotionChangeEventHandler : PhotonEventHandler
{
	GameUIController _controller;
	
	public AutoHpPotionChangeEventHandler(GameUIController controller) : base(null)
	{
		_controller = controller;
	}
	
	public override byte Code { get { return 0; } }
	public override int? SubCode { get { return base.SubCode; } }
	
	public override void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
	{
		Debug.Log("SEBAutoHpPotionChangeEventBody::OnHandleEvent : " + eventData.Code);

        // With no controller, the event body is never deserialized, so the event is logged and
        // then dropped.
        if (_controller != null)
        {
            ClientCommon.ServerEventBody.SEBAutoHpPotionChangeEventBody body = Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBAutoHpPotionChangeEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            _controller.UpdateAutoHpPotion(body);
        }
	}
}
