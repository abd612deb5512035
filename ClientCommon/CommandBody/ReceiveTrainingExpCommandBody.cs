/*
 * No fields; receiving plain training exp carries no arguments here.
 */
namespace ClientCommon.CommandBody
{
	public class ReceiveTrainingExpCommandBody : Body
	{
	}
}
