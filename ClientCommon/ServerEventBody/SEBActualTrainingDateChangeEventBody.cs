/*
 * Actual training date change: float remaining time, turn number and the new date.
 */
using System;

namespace ClientCommon.ServerEventBody
{
	public class SEBActualTrainingDateChangeEventBody : Body
	{
		public float remainingTime;
		public int turn;
		public DateTime date;
	}
}
