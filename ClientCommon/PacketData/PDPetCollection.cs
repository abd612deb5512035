/*
 * Pet collection entry holding only an integer id.
 */
namespace ClientCommon.PacketData
{
	public class PDPetCollection
	{
		public int id;
	}
}
