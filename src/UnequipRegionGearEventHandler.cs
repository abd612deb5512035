/*
 * Applies a server gear-unequip event to a hero by decoding its body and forwarding the hero id,
 * gear slot id and move speed to ReceiveUnEquipGearEvent.
 */
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class UnequipRegionGearEventHandler : PhotonEventHandler
{
	public UnequipRegionGearEventHandler(InGameController controller) : base(controller)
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
		// The event is ignored unless the base Controller is an InGameController.
		if( controller != null )
		{
			SEBUnequipGearEventBody serverEventBody = ClientCommon.Body.DeserializeRaw<SEBUnequipGearEventBody>((byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);

			controller.ReceiveUnEquipGearEvent(serverEventBody.accountHeroId, serverEventBody.gearSlotId, serverEventBody.moveSpeed);
		}
	}
}
