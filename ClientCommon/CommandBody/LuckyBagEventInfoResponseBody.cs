/*
 * Holds event start, end and reward-end times as DateTimeOffset, buff duration, item, event and
 * image identifiers, reward entries, and two int arrays of received entries and counts.
 */
using System;
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class LuckyBagEventInfoResponseBody : Body
	{
		public DateTimeOffset startTime;
		public DateTimeOffset endTime;
		public DateTimeOffset rewardEndTime;
		public int buffDuration;
		public int luckyBagItemId;
		public int eventId;
		public string imageFileName;
		public PDLuckyBagEventRewardEntry[] lukcyBagEventRewardEntries;
		public int[] receiveRewardEntries;
		public int[] receiveRewardCounts;
	}
}
