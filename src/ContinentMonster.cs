/// <summary>
/// Describes one monster placed on a continent. It stores the monster's character id, its position
/// as three separate floats, a level and a type. Its display name is looked up by key when the
/// object is built.
/// </summary>
public class ContinentMonster
{
	public ContinentMonster(int nContinentId
		                  , int nMonsterCharacterId
		                  , float fXPosition
		                  , float fYPosition
		                  , float fZPosition 
		                  , string sName 
		                  , string sNameKey
		                  , int nLevel
		                  , int nType)	
	{
		ContinentId				= nContinentId;
		MonsterCharacterId		= nMonsterCharacterId;
		XPosition				= fXPosition;
		YPosition				= fYPosition;
		ZPosition				= fZPosition;
		// Name comes from Config.instance.Dic indexed by sNameKey, not from sName, so
		// Config.instance.Dic must be filled before any monster is built. The string is copied
		// once, so later changes to the dictionary do not reach this object.
		Name					= Config.instance.Dic[sNameKey];
		NameKey					= sNameKey;
		Level					= nLevel;
		Type					= nType;
	}
	
	#region Property
	public int ContinentId {get; private set;}	
	public int MonsterCharacterId {get; private set;}
	public float XPosition {get; private set;}
	public float YPosition {get; private set;}
	public float ZPosition {get; private set;}	
	public string Name {get; private set;}	
	public string NameKey {get; private set;}	
	public int Level {get; private set;}	
	public int Type {get; private set;}				
	#endregion Property
}
