/*
 * No fields, so the ten-pet pick takes no arguments of its own.
 */
namespace ClientCommon.CommandBody
{
	public class PickTenPetCommandBody : Body
	{
	}
}
