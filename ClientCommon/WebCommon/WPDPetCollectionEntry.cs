namespace WebCommon
{
	/// <summary>
	/// Three public ints: petCollectionId, petId and requiredPetLevel.
	/// </summary>
	public class WPDPetCollectionEntry
	{
		public int petCollectionId;
		public int petId;
		public int requiredPetLevel;
	}
}
