/*
 * Empty Body subclass with no declared fields to carry.
 */
namespace ClientCommon.CommandBody
{
	public class EndTrainingCommandBody : Body
	{
	}
}
