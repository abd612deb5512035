/*
 * Declares no fields; the costume pick takes no arguments of its own.
 */
namespace ClientCommon.CommandBody
{
	public class PickCostumeCommandBody : Body
	{
	}
}
