/*
 * Field-less command body; a non-null instance serializes to one byte.
 */
namespace ClientCommon.CommandBody
{
	public class ArrangePickPetWarehouseCommandBody : Body
	{
	}
}
