namespace ClientCommon.CommandBody
{
	public class BeadArrangeInventoryResponseBody : Body
	{
		public int[] accountHeroBeadIds;
	}
}
