/*
 * Body subclass carrying a single long, monsterInstanceId, that names one monster instance.
 */
namespace ClientCommon.CommandBody
{
	public class GoldDungeonMonsterRunAwayCommandBody : Body
	{
		public long monsterInstanceId;
	}
}
