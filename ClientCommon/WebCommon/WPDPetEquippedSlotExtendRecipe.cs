namespace WebCommon
{
	/// <summary>
	/// Two public ints, slotId and unOwnDia, with no logic.
	/// </summary>
	public class WPDPetEquippedSlotExtendRecipe
	{
		public int slotId;
		public int unOwnDia;
	}
}
