/// <summary>
/// A daily activity task with its object type, object value, target count and the active points it
/// grants. The display name is resolved by key from Config.instance.Dic.
/// </summary>
public class DailyActiveEntry
{
	public DailyActiveEntry(int nEntryId
	                 , string sName
	                 , string sNameKey
				  	 , int nObjectType
				  	 , int nObjectValue
				  	 , int nActivePoint
				  	 , int nCurrentObjectCount
				  	 , int nObjectCount)
	{
		EntryId					= nEntryId;
		Name					= sName;
		NameKey					= sNameKey;
		// Overwrites the sName just stored with the dictionary text for NameKey.
		Name					= Config.instance.Dic[NameKey];
		ObjectType				= nObjectType;
		ObjectValue				= nObjectValue;
		ActivePoint				= nActivePoint;
		CurrentObjectCount		= nCurrentObjectCount;		
		ObjectCount				= nObjectCount;	
	}
	
	#region Property
	public int EntryId {get; private set;}
	public string Name {get; private set;}	
	public string NameKey {get; private set;}
	public int ObjectType {get; private set;}	
	public int ObjectValue {get; private set;}	
	public int ActivePoint {get; private set;}
	/// <summary>
	/// The only value outside code can change, for example to record progress toward ObjectCount.
	/// </summary>
	public int CurrentObjectCount {get; set;}
	public int ObjectCount {get; private set;}		
	#endregion Property	
}
