/*
 * Normal-type BaseBuff carrying its chapter id; the third base argument is always 0.
 */
using UnityEngine;

public class ChapterBuff : BaseBuff 
{
	public ChapterBuff(int nChapterId, int nAttrId, float fVal) : base (nAttrId, fVal, 0, EnBuffType.Normal)
	{
		ChapterId = nChapterId;
	}

	/// <summary>
	/// 챕터 id
	/// </summary>
	public int ChapterId
	{
		get;
		private set;
	}
}
