/*
 * Empty Body subclass; the training start reply carries no fields.
 */
namespace ClientCommon.CommandBody
{
	public class StartTrainingResponseBody : Body
	{
	}
}
