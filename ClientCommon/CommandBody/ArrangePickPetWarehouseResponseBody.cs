namespace ClientCommon.CommandBody
{
	public class ArrangePickPetWarehouseResponseBody : Body
	{
		public int[] pickPetWarehouseSlots;
	}
}
