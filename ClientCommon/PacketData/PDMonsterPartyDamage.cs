/*
 * Damage value credited to one party instance id, with the time it was last updated.
 */
using System;

namespace ClientCommon.PacketData
{
	public class PDMonsterPartyDamage
	{
		public long partyInstanceId;
		public int partyDamage;
		public DateTime updateTime;
	}
}
