/*
 * Empty Body subclass; the ride pet reply declares no fields.
 */
namespace ClientCommon.CommandBody
{
	public class RidePetResponseBody : Body
	{
	}
}
