/*
 * Party damage update: long party instance id, damage and update time.
 */
using System;

namespace ClientCommon.ServerEventBody
{
	public class SEBBossAnnihilationPartyDamageChangeEventBody : Body
	{
		public long partyInstanceId;
		public int damage;
		public DateTime updateTime;
	}
}
