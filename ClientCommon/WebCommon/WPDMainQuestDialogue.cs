namespace WebCommon
{
	/// <summary>
	/// Holds three int ids plus dialogue text and its dialogueKey string.
	/// </summary>
	public class WPDMainQuestDialogue
	{
		public int mainQuestId;
		public int dialogueId;
		public int npcId;
		public string dialogue;
		public string dialogueKey;
	}
}
