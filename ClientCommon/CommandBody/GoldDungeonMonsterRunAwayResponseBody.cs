/*
 * Holds the same single long field, monsterInstanceId, as the matching command body.
 */
namespace ClientCommon.CommandBody
{
	public class GoldDungeonMonsterRunAwayResponseBody : Body
	{
		public long monsterInstanceId;
	}
}
