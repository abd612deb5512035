/*
 * Empty Body subclass with no fields of its own to send.
 */
namespace ClientCommon.CommandBody
{
	public class CounterAttackTraceTargetSettingResponseBody : Body
	{
	}
}
