/// <summary>
/// Describes a region of a continent and the point where play starts in it. The constructor copies
/// the region and continent ids, the name key and the three start coordinates, and nothing in the
/// class changes them afterwards.
/// </summary>
public class ContinentRegion
{
	public ContinentRegion(int nRegionId
	                 , int nContinentId
	                 , string sName
	                 , string sNameKey
	                 , float fStartXPosition
	                 , float fStartYPosition
	                 , float fStartZPosition)
	{
		RegionId			= nRegionId;
		ContinentId			= nContinentId;
		NameKey				= sNameKey;
		StartXPosition		= fStartXPosition;
		StartYPosition		= fStartYPosition;		
		StartZPosition		= fStartZPosition;			
	}
	
	#region Property
	public int RegionId {get; private set;}
	public int ContinentId {get; private set;}	
	public string Name {get; private set;}	
	public string NameKey {get; private set;}			
	public float StartXPosition {get; private set;}
	public float StartYPosition {get; private set;}	
	public float StartZPosition {get; private set;}				
	#endregion Property	
}
