/*
 * Response with no fields; a non-null instance serializes to the byte 1.
 */
namespace ClientCommon.CommandBody
{
	public class ChangeHeroResponseBody : Body
	{
	}
}
