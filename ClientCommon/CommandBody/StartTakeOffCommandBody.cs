/*
 * Declares no fields; starting take-off carries no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class StartTakeOffCommandBody : Body
	{
	}
}
