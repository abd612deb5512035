/*
 * Body payload pairing two ints, masterId and productId, in one request.
 */
namespace ClientCommon.CommandBody
{
	public class CostumeProductBuyCommandBody : Body
	{
		public int masterId;
		public int productId;
	}
}
