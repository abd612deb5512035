/*
 * Handles the drop-object acquisition event by reading its event-body bytes as an
 * SEBDropObjectLootedEventBody, the same body type DropObjectLootedEventHandler uses, once
 * base.Controller is an InGameController.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class DropObjectAcquisitionEventHandler : PhotonEventHandler
{
	public DropObjectAcquisitionEventHandler(InGameController controller) : base(null)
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
			var body = Body.DeserializeRaw<SEBDropObjectLootedEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
		}
	}
}
