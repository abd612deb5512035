/*
 * Declares no fields; the quadruple training exp command takes no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class ReceiveTrainingExp4xCommandBody : Body
	{
	}
}
