/*
 * Body payload carrying a single int field named continentId.
 */
namespace ClientCommon.CommandBody
{
	public class EssenceExchangeContinentInitCommandBody : Body
	{
		public int continentId;
	}
}
