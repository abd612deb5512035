/*
 * No fields, so the ride pet command carries no arguments.
 */
namespace ClientCommon.CommandBody
{
	public class RidePetCommandBody : Body
	{
	}
}
