/*
 * Has no fields, so SerializeRaw emits just the tag byte 1.
 */
namespace ClientCommon.CommandBody
{
	public class AcquireAchieveCommandBody : Body
	{
	}
}
