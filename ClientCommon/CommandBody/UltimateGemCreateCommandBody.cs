/*
 * Carries the item id to create and an ownFirstUse flag.
 */
namespace ClientCommon.CommandBody
{
	public class UltimateGemCreateCommandBody : Body
	{
		public int createItemId;
		public bool ownFirstUse;
	}
}
