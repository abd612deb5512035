/*
 * No fields, so receiving training exp at double needs no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class ReceiveTrainingExp2xCommandBody : Body
	{
	}
}
