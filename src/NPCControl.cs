using UnityEngine;

/// <summary>
/// 씬의 NPC 오브젝트("npc_0007"): 메인 퀘스트 완료 NPC 인지 알려주고, 대화를 GameUI 로 연다.
/// </summary>
public class NPCControl : MonoBehaviour
{
    private GameUI m_gameUI;

    public int NpcId
    {
        get
        {
            int nNpcId;
            int.TryParse(name.Substring(name.LastIndexOf('_') + 1), out nNpcId);
            return nNpcId;
        }
    }

    /// <summary>
    /// 메인 퀘스트 목표를 끝냈고 이 NPC 가 완료 NPC 일 때 true.
    /// </summary>
    public bool QuestComplete
    {
        get
        {
            MainQuest mainQuest = Config.instance.SelectedPlayCharacter.MainQuest;
            return mainQuest != null && mainQuest.ObjectiveCompleted && mainQuest.CompleteNpcId == NpcId;
        }
    }

    public void OpenNpcPopup()
    {
        if (m_gameUI == null)
            m_gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
        m_gameUI.OnNpcDialogue(name);
    }
}
