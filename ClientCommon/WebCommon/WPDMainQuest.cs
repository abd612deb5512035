namespace WebCommon
{
	/// <summary>
	/// Large flat record: ids, progress bools and counts, text fields with Key twins, reward
	/// amounts and target coordinates.
	/// </summary>
	public class WPDMainQuest
	{
		public int mainQuestId;
		public int chapterId;
		public bool objectiveCompleted;
		public bool completed;
		public int monsterKilledCount;
		public string name;
		public string nameKey;
		public string targetGuide;
		public string targetGuideKey;
		public string completeGuide;
		public string completeGuideKey;
		public int npcId;
		public int type;
		public int itemId;
		public int itemCount;
		public int monsterId;
		public int monsterCount;
		public int completeNpcId;
		public string completeDialogue;
		public string completeDialogueKey;
		/// <summary>
		/// exp is a long, unlike the int gold beside it, so arithmetic that mixes the two widens to
		/// long.
		/// </summary>
		public long exp;
		public int gold;
		public int targetContinentId;
		/// <summary>
		/// The target point spans three float fields, and radius is a separate float.
		/// </summary>
		public float targetXPosition;
		public float targetYPosition;
		public float targetZPosition;
		public float radius;
		public int nextMainQuestId;
		public int holdItemCount;
		public int requiredHeroLevel;
		public int moveType;
	}
}
