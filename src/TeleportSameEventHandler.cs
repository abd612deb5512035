using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// Moves a hero to a new position and facing within the current map, as broadcast by the server.
/// </summary>
public class TeleportSameEventHandler : PhotonEventHandler
{
	public TeleportSameEventHandler(InGameController controller) : base(controller)
	{
	}
	
	public override byte Code
	{
		get { return (byte)EventCode.Objective;}
	}

	public override int? SubCode
	{
		get { return base.SubCode; }
	}

	public override void OnHandleEvent(EventData eventData)
	{
		InGameController controller = _controller as InGameController;

		if (controller != null)
		{
			SEBTeleportSameEventBody serverEventBody = Body.DeserializeRaw<SEBTeleportSameEventBody>((byte[])eventData.Parameters[(byte)ClientCommon.Parameter.EventBody]);
			// Only the hero id, position and Y rotation are passed on; any other body fields are
			// ignored.
			controller.HandleTeleportSameEvent(serverEventBody.accountHeroId, serverEventBody.position, serverEventBody.rotationY);
		}
	}
}
