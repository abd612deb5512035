/*
 * Has no fields, so SerializeRaw emits just the tag byte 1.
 */
namespace ClientCommon.ClientEventBody
{
	public class CEBCounterAttackTraceTargetClearEventBody : Body
	{
	}
}
