using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Boss-kill ranking event with its play window and a separate reward claim window.
/// </summary>
public class BossSlayerEvent 
{
	/// <summary>
	/// Name and Description are replaced by dictionary lookups on their keys; a missing key throws
	/// KeyNotFoundException.
	/// </summary>
	public BossSlayerEvent (string sName, string sNameKey, string sDescription, string sDescriptionKey, string sStartTime, string sEndTime, string sRewardStartTime, string sRewardEndTime)
	{
		Name = sName;
		NameKey = sNameKey;
		Name = Config.instance.Dic [NameKey];

		Description = sDescription;
		DescriptionKey = sDescriptionKey;
		Description = Config.instance.Dic [DescriptionKey];

		// Input must match "yyyy-MM-dd HH:mm:ss zzz" exactly, or a FormatException is thrown.
		// .DateTime keeps the clock time as written and drops the offset, so times with different
		// offsets are not comparable.
		StartTime = DateTimeOffset.ParseExact (sStartTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;
		EndTime = DateTimeOffset.ParseExact (sEndTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;
		RewardStartTime = DateTimeOffset.ParseExact (sRewardStartTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;
		RewardEndTime = DateTimeOffset.ParseExact (sRewardEndTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;

		// 0 means no ranking yet.
		MyRanking = 0;

		BossSlayerEventRankingList = new List<BossSlayerEventRanking> ();
	}

	/// <summary>
	/// 이벤트이름
	/// </summary>
	public string Name
	{
		get;
		private set;
	}
	
	/// <summary>
	/// 이벤트이름 번역 id
	/// </summary>
	public string NameKey
	{
		get;
		private set;
	}
	
	/// <summary>
	/// 이벤트 설명
	/// </summary>
	public string Description
	{
		get;
		private set;
	}
	
	/// <summary>
	/// 이벤트 설명 번역 id
	/// </summary>
	public string DescriptionKey
	{
		get;
		private set;
	}

	/// <summary>
	/// 이벤트 시작시간
	/// </summary>
	public DateTime StartTime
	{
		get;
		private set;
	}
	
	/// <summary>
	/// 이벤트 끝 시간
	/// </summary>
	public DateTime EndTime
	{
		get;
		private set;
	}

	/// <summary>
	/// 리워드 시작 시간
	/// </summary>
	public DateTime RewardStartTime
	{
		get;
		private set;
	}
	
	/// <summary>
	/// 리워드 마감시간
	/// </summary>
	public DateTime RewardEndTime
	{
		get;
		private set;
	}

	/// <summary>
	/// 내 랭킹정보
	/// </summary>
	public int MyRanking
	{
		get;
		set;
	}

	public List<BossSlayerEventRanking> BossSlayerEventRankingList
	{
		get;
		private set;
	}

	/// <summary>
	/// 내 랭킹정보와 보상 수령 여부 초기화
	/// </summary>
	public void Reset ()
	{
		MyRanking = 0;

		for (int index = 0; index < BossSlayerEventRankingList.Count; ++index)
		{
			BossSlayerEventRankingList [index].IsRewarded = false;
		}
	}
}
