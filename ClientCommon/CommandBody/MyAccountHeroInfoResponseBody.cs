/*
 * Holds a single int, continentId, which is zero when left unset.
 */
namespace ClientCommon.CommandBody
{
	public class MyAccountHeroInfoResponseBody : Body
	{
		public int continentId;
	}
}
