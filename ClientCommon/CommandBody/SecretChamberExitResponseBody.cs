/*
 * Returns the int continent id reached after exiting the chamber.
 */
namespace ClientCommon.CommandBody
{
	public class SecretChamberExitResponseBody : Body
	{
		public int continentId;
	}
}
