/*
 * Party application keyed by a long id, carrying a PDAccountHeroSimple.
 */
namespace ClientCommon.PacketData
{
	public class PDPartyApplication
	{
		public long id;
		public PDAccountHeroSimple accountHero;
	}
}
