/// <summary>
/// 로우레벨 팁 테이블.
/// </summary>
public class DeadTipLowLevelEntry
{
	/// <summary>
	/// Stores a tip with its level range, menu requirement, display order, repeat count and icon;
	/// the name text is resolved from Config.instance.Dic by key.
	/// </summary>
	public DeadTipLowLevelEntry(int nEntryId
	                      , string sName
					      , string sNameKey
					      , int nMinLevel
					      , int nMaxLevel
					      , int nRequiredMenuActivationNo
				          , int nDisplaySeq
				          , int nRepeatCount
				          , string sIconName)
	{
		EntryId							= nEntryId;
		Name							= sName;
		NameKey							= sNameKey;
		// Replaces the sName value just stored, so Config.instance.Dic must already hold NameKey.
		Name							= Config.instance.Dic[NameKey];		
		// MinLevel and MaxLevel are stored as given, and the class does not check their order.
		MinLevel						= nMinLevel;
		MaxLevel						= nMaxLevel;
		RequiredMenuActivationNo		= nRequiredMenuActivationNo;
		DisplaySeq						= nDisplaySeq;	
		RepeatCount						= nRepeatCount;
		IconName						= sIconName;
		// Starts at 0 each time an entry is built; outside code can raise it, for example to
		// compare against RepeatCount.
		CurrentCount					= 0;
	}
	
	#region Property
	public int EntryId {get; private set;}
	public string Name {get; private set;}
	public string NameKey {get; private set;}
	public int MinLevel {get; private set;}
	public int MaxLevel {get; private set;}
	public int RequiredMenuActivationNo {get; private set;}
	public int DisplaySeq {get; private set;}
	public int RepeatCount {get; private set;}
	public string IconName {get; private set;}
	public int CurrentCount {get; set;}
	#endregion Property	
}
