namespace ClientCommon.CommandBody
{
	public class ArrangePetInventoryResponseBody : Body
	{
		public int[] petInventorySlots;
	}
}
