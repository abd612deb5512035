/*
 * Describes one main quest: its chapter, giving NPC and completing NPC, target item and monster
 * ids with counts, long exp and int gold rewards, a target continent and PDVector3 position with a
 * float radius, move type, the id of the next quest, and arrays of dialogues and rewards.
 */
namespace ClientCommon.PacketData
{
	public class PDMainQuest
	{
		public int mainChapterId;
		public int id;
		public string nameKey;
		public string targetGuideKey;
		public string completeGuideKey;
		public int npcId;
		public int type;
		public int itemId;
		public int itemCount;
		public int monsterId;
		public int monsterCount;
		public int completeNpcId;
		public string completeDialogueKey;
		public long exp;
		public int gold;
		public int targetContinentId;
		public PDVector3 targetPosition;
		public float radius;
		public int nextMainQuestId;
		public int requiredHeroLevel;
		public int moveType;
		public PDMainQuestDialogue[] dialogues;
		public PDMainQuestReward[] rewards;
	}
}
