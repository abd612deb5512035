/*
 * Body payload carrying one int, targetId, as its only field.
 */
namespace ClientCommon.CommandBody
{
	public class CounterAttackTraceTargetSettingCommandBody : Body
	{
		public int targetId;
	}
}
