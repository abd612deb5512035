/*
 * Body subclass with a monster instance id, a MonsterOwnerType ownerType and an int ownerId.
 */
namespace ClientCommon.ServerEventBody
{
	public class SEBMonsterOwnershipChangeEventBody : Body
	{
		public long monsterInstanceId;
		public MonsterOwnerType ownerType;
		public int ownerId;
	}
}
