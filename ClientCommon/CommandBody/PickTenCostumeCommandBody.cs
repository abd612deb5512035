/*
 * Declares no fields; the ten-costume pick carries no arguments here.
 */
namespace ClientCommon.CommandBody
{
	public class PickTenCostumeCommandBody : Body
	{
	}
}
