/*
 * Empty Body subclass; the take-off motion reply declares no fields.
 */
namespace ClientCommon.CommandBody
{
	public class StartTakeOffMotionResponseBody : Body
	{
	}
}
