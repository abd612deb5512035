/// <summary>
/// Combat and movement stats for the Cursed Dock NPC, with a display name resolved by key.
/// Config.instance.Dic must be loaded before the object is built.
/// </summary>
public class CursedDockNpc
{
	public CursedDockNpc(string sName
	                    , string sNameKey
	                    , int nLevel
	                    , int nMaxHp
				        , int nPhysicalDefense
	                    , int nMagicalDefense
	                    , int nDodge	                    
	                    , float fMoveSpeed)
	{
		Name				= sName;
		NameKey				= sNameKey;
		// Replaces the sName value just stored with the dictionary text for NameKey.
		Name				= Config.instance.Dic[NameKey];
		Level				= nLevel;
		MaxHp				= nMaxHp;
		PhysicalDefense		= nPhysicalDefense;
		MagicalDefense		= nMagicalDefense;
		Dodge				= nDodge;		
		MoveSpeed			= fMoveSpeed;		
	}	
	
	#region Property
	public string Name {get; private set;}
	public string NameKey {get; private set;}
	public int Level {get; private set;}
	public int MaxHp {get; private set;}
	public int PhysicalDefense {get; private set;}
	public int MagicalDefense {get; private set;}
	public int Dodge {get; private set;}	
	/// <summary>
	/// MoveSpeed is the only float stat; the others are integers.
	/// </summary>
	public float MoveSpeed {get; private set;}
	#endregion Property
}
