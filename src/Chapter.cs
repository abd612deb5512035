using UnityEngine;
using System.Collections.Generic;

public class Chapter 
{
	/// <summary>
	/// NameKey and DescriptionKey are never assigned and stay null; only BuffNameKey is stored.
	/// Each lookup throws if its key is missing from the dictionary.
	/// </summary>
	public Chapter(int nChapterId, string sName, string sNameKey, string sDescription, string sDescriptionKey, int nMainQuestCount, string sBuffName, string sBuffNameKey)
	{
		ChapterId = nChapterId;
        Name = Config.instance.Dic[sNameKey];
        Description = Config.instance.Dic[sDescriptionKey];
		MainQuestCount = nMainQuestCount;
		BuffNameKey = sBuffNameKey;
        BuffName = Config.instance.Dic[sBuffNameKey];
		ChapterBuffList = new List<ChapterBuff>();
		CompletedCount = 0;
	}

	/// <summary>
	/// 챕터 id
	/// </summary>
	public int ChapterId
	{
		get;
		private set;
	}

	/// <summary>
	/// 챕터 명
	/// </summary>
	public string Name
	{
		get;
		private set;
	}

	public string NameKey
	{
		get;
		private set;
	}

	/// <summary>
	/// 챕터 설명
	/// </summary>
	public string Description
	{
		get;
		private set;
	}
	
	public string DescriptionKey
	{
		get;
		private set;
	}

	/// <summary>
	/// 챕터에 속하는 메인 퀘스트 개수
	/// </summary>
	public int MainQuestCount
	{
		get;
		private set;
	}

	/// <summary>
	/// 버프 이름
	/// </summary>
	public string BuffName
	{
		get;
		private set;
	}

	public string BuffNameKey
	{
		get;
		private set;
	}

	/// <summary>
	/// 챕터에 속하는 기 완료된 메인 퀘스트 개수
	/// </summary>
	public int CompletedCount
	{
		get;
		set;
	}

	/// <summary>
	/// 특정 능력치의 버프 값을 반환하는 함수 
	/// </summary>
	/// <returns>버프 값, 없으면 0.</returns>
	/// <param name="nAttrId">N attribute number.</param>
	public float GetBuffValue (int nAttrId)
	{
		float fValue = 0;
		ChapterBuff target = ChapterBuffList.Find (a => a.AttrId == nAttrId);
		if (target != null)
		{
			fValue = target.Value;
		}

		return fValue;
	}

	/// <summary>
	/// 챕터에 속한 buff 인벤토리 
	/// </summary>
	public List<ChapterBuff> ChapterBuffList;
}
