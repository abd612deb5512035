/*
 * Empty Body subclass, so only its type is sent.
 */
namespace ClientCommon.CommandBody
{
	public class FieldOfHonorMatchingRankerListCommandBody : Body
	{
	}
}
