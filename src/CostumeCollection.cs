/// <summary>
/// Static data for one costume collection: its id, name key, grade, sort order, and the item id and
/// count tied to activating it.
/// </summary>
public class CostumeCollection
{    
	public CostumeCollection(int costumeCollectionId, 
							 string nameKey, 
							 int grade, 
							 int activateItemId, 
							 int activateItemCount,
							 int sortNo)
	{
		CostumeCollectionId = costumeCollectionId;
		
		NameKey = nameKey;
		
		Grade = grade;
		
		ActivateItemId = activateItemId;
		ActivateItemCount = activateItemCount;		
		SortNo = sortNo;
	}
	
	#region Property	
	public int CostumeCollectionId {get; private set;}
	
	public string NameKey {get; private set;}

	public int Grade {get; private set;}

	public int ActivateItemId {get; private set;}
	public int ActivateItemCount {get; private set;}	
	public int SortNo {get; private set;}
	#endregion Property
}
