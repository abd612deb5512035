/// <summary>
/// One dialogue line of a main quest, tied to a quest, a dialogue id and an NPC; its text is taken
/// from Config.instance.Dic by key when the object is created.
/// </summary>
public class MainQuestDialogue
{
    public MainQuestDialogue(int nMainQuestId, int nDialogueId, int nNpcId, string sDialogue, string sDialogueKey)
    {
        MainQuestId = nMainQuestId;
        DialogueId = nDialogueId;
        NpcId = nNpcId;
        Dialogue = Config.instance.Dic[sDialogueKey];
        DialogueKey = sDialogueKey;
    }
    public int MainQuestId { get; private set; }
    public int DialogueId { get; private set; }
    public int NpcId { get; private set; }
    public string Dialogue { get; private set; }
    public string DialogueKey { get; private set; }
}
