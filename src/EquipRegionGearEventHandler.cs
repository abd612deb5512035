/*
 * Handles a gear-equip event by deserializing an SEBEquipGearEventBody and unpacking it into the
 * controller call.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using UnityEngine;

public class EquipRegionGearEventHandler : PhotonEventHandler
{
	public EquipRegionGearEventHandler(InGameController controller) : base(controller)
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
			var body = Body.DeserializeRaw<SEBEquipGearEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

			// Five fields are passed positionally: hero id, slot id, gear id, enchant level and
			// move speed. Their order must match ReceiveEquipGearEvent's parameter order.
			controller.ReceiveEquipGearEvent(body.accountHeroId, body.gearSlotId, body.gearId, body.enchantLevel, body.moveSpeed);
		}
	}
}
