/*
 * Empty Body subclass; the settings-change reply declares no fields of its own.
 */
namespace ClientCommon.CommandBody
{
	public class PartySettingsChangeResponseBody : Body
	{
	}
}
