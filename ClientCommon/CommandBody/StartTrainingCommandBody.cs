/*
 * No fields, so starting training takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class StartTrainingCommandBody : Body
	{
	}
}
