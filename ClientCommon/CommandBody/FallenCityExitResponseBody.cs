/*
 * Body payload carrying one int, continentId, as its only field.
 */
namespace ClientCommon.CommandBody
{
	public class FallenCityExitResponseBody : Body
	{
		public int continentId;
	}
}
