/// <summary>
/// One attribute bonus, an attribute id and float value, belonging to a costume collection.
/// </summary>
public class CostumeCollectionBuff
{
	public CostumeCollectionBuff(int costumeCollectionId, 
								int attrId, 
								float value)
	{
		CostumeCollectionId = costumeCollectionId;
			
		AttrId = attrId;
		
		Value = value;
	}
	
	public int CostumeCollectionId {get; private set;}
	
	public int AttrId {get; private set;}

	public float Value {get; private set;}
}
