namespace WebCommon
{
	/// <summary>
	/// Holds id and stepId ints, three float positions, and a bool plus an int interval for hit
	/// messages.
	/// </summary>
	public class WPDTradeShipObject
	{
		public int tradition;
		public bool isAdvanced;
		public int objectId;
		public int monsterId;
		public float xPosition;
		public float yPosition;
		public float zPosition;
		public int stepId;
		public bool hitMessageDisplayable;
		public int hitMessageDisplayInterval;
	}
}
