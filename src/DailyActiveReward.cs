/*
 * A daily activity reward tier reached at a given active point total. It carries gold, magic
 * powder and VIP point amounts, the received reward number and date, and an item list that starts
 * empty.
 */
using System.Collections.Generic;

public class DailyActiveReward
{
	public DailyActiveReward(int nRewardNo
	                 , int nActivePoint
	                 , int nOwnGold
					 , int nMagicPowder
	                 , int nReceivedRewardNo
					 , int nVIPPoint
	                 , string sDate)
	{
		RewardNo				= nRewardNo;
		ActivePoint				= nActivePoint;
		OwnGold					= nOwnGold;
		MagicPowder				= nMagicPowder;
		ReceivedRewardNo		= nReceivedRewardNo;
		VIPPoint				= nVIPPoint;
		Date					= sDate;
		DailyActiveRewardItemList = new List<DailyActiveRewardItem>();
	}

	#region Property
	public int RewardNo {get; private set;}
	public int ActivePoint {get; private set;}
	public int OwnGold {get; private set;}
	
	public int MagicPowder {get; private set;}

	/// <summary>
	/// Publicly settable, so outside code can record which reward number was received.
	/// </summary>
	public int ReceivedRewardNo {get; set;}
	public string Date {get; private set;}	
	public int VIPPoint {get; private set;}
	/// <summary>
	/// Created empty in the constructor so it is never null before outside code adds items.
	/// </summary>
	public List<DailyActiveRewardItem> DailyActiveRewardItemList {get; private set;}
	#endregion Property
}
