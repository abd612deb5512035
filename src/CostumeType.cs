/// <summary>
/// Describes a costume type and the items tied to it. The display name comes from
/// Config.instance.Dic, and Item is the material item found in Config.instance.ItemList. Both must
/// be loaded before any CostumeType is created.
/// </summary>
public class CostumeType
{
	public CostumeType(int nType
		                     , string sName
		                     , string sNameKey
		                     , int nGrade		                     
		                     , int nMaterialItemId
		                     , int nDisassembleItemId)
	{
		Type						= nType;		
		Name						= sName;
		NameKey						= sNameKey;
		// Replaces the sName value just stored with the dictionary text for sNameKey.
		Name						= Config.instance.Dic[sNameKey];
		Grade						= nGrade;
		MaterialItemId				= nMaterialItemId;
		DisassembleItemId			= nDisassembleItemId;
		// Matches on nMaterialItemId, not nDisassembleItemId; Find leaves Item null when no item
		// has that id.
		Item 						= Config.instance.ItemList.Find(a => a.ItemId == nMaterialItemId);	
	}
	
	#region Property
	public int Type {get; private set;}	
	public string Name {get; private set;}
	public string NameKey {get; private set;}
	public int Grade {get; private set;}	
	public int MaterialItemId {get; private set;}
	public int DisassembleItemId {get; private set;}	
	public Item Item {get; private set;}
	#endregion Property
}
