namespace WebCommon
{
	/// <summary>
	/// Holds two int ids and attrId with a float value, and no methods.
	/// </summary>
	public class WPDMonsterBookBuff
	{
		public int continentId;
		public int monsterCharacterId;
		public int attrId;
		public float value;
	}
}
