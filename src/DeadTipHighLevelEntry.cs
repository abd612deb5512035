/// <summary>
/// 하이레벨 팁 테이블
/// </summary>
public class DeadTipHighLevelEntry
{
	/// <summary>
	/// Each of the three texts is stored, then replaced by the Config.instance.Dic text for its
	/// key, so the dictionary must be loaded before any entry is created. IsDiaplayed starts false.
	/// </summary>
	public DeadTipHighLevelEntry(int nEntryId
	                 , string sName
					 , string sNameKey
					 , string sCurrentName
					 , string sCurrentNameKey
					 , string sRecommendName
					 , string sRecommendNameKey)
	{
		EntryId							= nEntryId;
		Name							= sName;
		NameKey							= sNameKey;
		// Reads back the NameKey property just assigned; CurrentName and RecommendName are
		// resolved the same way below.
		Name							= Config.instance.Dic[NameKey];
		CurrentName						= sCurrentName;
		CurrentNameKey					= sCurrentNameKey;
		CurrentName						= Config.instance.Dic[CurrentNameKey];
		RecommendName					= sRecommendName;
		RecommendNameKey				= sRecommendNameKey;
		RecommendName					= Config.instance.Dic[RecommendNameKey];
		IsDiaplayed						= false;
	}
	
	#region Property
	public int EntryId {get; private set;}
	public string Name {get; private set;}
	public string NameKey {get; private set;}
	public string CurrentName {get; private set;}
	public string CurrentNameKey {get; private set;}
	public string RecommendName {get; private set;}
	public string RecommendNameKey {get; private set;}
	/// <summary>
	/// Publicly settable so outside code can record that this tip has been shown.
	/// </summary>
	public bool IsDiaplayed {get; set;}
	#endregion Property	
}
