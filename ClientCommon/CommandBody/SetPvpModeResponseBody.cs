/*
 * Empty Body subclass; the PvP mode reply declares no fields.
 */
namespace ClientCommon.CommandBody
{
	public class SetPvpModeResponseBody : Body
	{
	}
}
