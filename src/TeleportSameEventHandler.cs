/*
 * Applies a server teleport event to a hero by decoding its body and passing the hero id, position
 * and Y rotation to HandleTeleportSameEvent.
 */
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class TeleportSameEventHandler : PhotonEventHandler
{
	public TeleportSameEventHandler(InGameController controller) : base(controller)
	{
	}
	
	public override byte Code
	{
		get { return 0;}
	}

	public override int? SubCode
	{
		get { return base.SubCode; }
	}

	public override void OnHandleEvent(EventData eventData)
	{
		InGameController controller = this.Controller as InGameController;

		if (controller != null)
		{
			SEBTeleportSameEventBody serverEventBody = ClientCommon.Body.DeserializeRaw<SEBTeleportSameEventBody>((byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);
			// Only these three fields are forwarded; the controller never receives the body object
			// itself.
			controller.HandleTeleportSameEvent(serverEventBody.accountHeroId, serverEventBody.position, serverEventBody.rotationY);
		}
	}
}
