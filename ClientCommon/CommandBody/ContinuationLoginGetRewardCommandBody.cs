/*
 * Empty Body subclass with no fields, so the type alone carries meaning.
 */
namespace ClientCommon.CommandBody
{
	public class ContinuationLoginGetRewardCommandBody : Body
	{
	}
}
