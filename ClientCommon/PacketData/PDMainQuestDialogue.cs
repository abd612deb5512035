/*
 * One main quest dialogue line, tied to a quest id, an NPC id and a dialogue text key.
 */
namespace ClientCommon.PacketData
{
	public class PDMainQuestDialogue
	{
		public int mainQuestId;
		public int id;
		public int npcId;
		public string dialogueKey;
	}
}
