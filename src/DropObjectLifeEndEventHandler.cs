/*
 * Handles a drop object's life ending. It deserializes an SEBDropObjectLifeEndEventBody and asks
 * the controller to remove that item.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class DropObjectLifeEndEventHandler : PhotonEventHandler
{
	public DropObjectLifeEndEventHandler(InGameController controller) : base(controller)
	{

	}

	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public override int? SubCode
	{
		get
		{
			return base.SubCode;
		}
	}

	public override void OnHandleEvent(EventData eventData)
	{
		InGameController controller = base.Controller as InGameController;
		if (controller != null)
		{
			var body = Body.DeserializeRaw<SEBDropObjectLifeEndEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

			// Only the object's id reaches the controller. ReceiveItemRemoveEvent gets no other
			// field of the body.
			controller.ReceiveItemRemoveEvent(body.id);
		}
	}
}
