/// <summary>
/// One attribute value granted by a given costume at a given level, identified by attribute id.
/// </summary>
public class CostumeLevelAttr
{
	public CostumeLevelAttr(int nCostumeId
		                          , int nLevel
		                          , int nAttrId
		                          , float fValue)
	{
		CostumeId					= nCostumeId;
		Level						= nLevel;
		AttrId						= nAttrId;
		Value						= fValue;		
	}	
	
	#region Property
	public int CostumeId {get; private set;}
	public int Level {get; private set;}
	public int AttrId {get; private set;}
	public float Value {get; private set;}
	#endregion Property
}
