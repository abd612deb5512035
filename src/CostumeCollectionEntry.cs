/// <summary>
/// Links a costume series to a collection, with a completion flag that starts false.
/// </summary>
public class CostumeCollectionEntry
{    
	public CostumeCollectionEntry(int costumeCollectionId, int costumeSeriesId)
	{
		CostumeCollectionId = costumeCollectionId;
		
		CostumeSeriesId = costumeSeriesId;
		
		isComplete = false;
	}
			
	public int CostumeCollectionId {get; private set;}
	
	public int CostumeSeriesId { get; private set; }
	
	public bool isComplete { get; set; }
}
