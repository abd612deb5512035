using System.Linq;
using UnityEngine;

/// <summary>
/// 씬의 NPC 오브젝트("npc_0007"): 이름판(NPCHUD)을 달고, 메인 퀘스트 완료 NPC 인지 알려주고, 대화를 GameUI 로 연다.
/// </summary>
public class NPCControl : MonoBehaviour
{
    private GameUI m_gameUI;
    private RectTransform m_rtrnfHUD;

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
    /// 이 NPC 가 메인 퀘스트 완료 NPC 이고 퀘스트를 완료할 수 있을 때(PlayerControl.CompleteQuest) true.
    /// </summary>
    public bool QuestComplete
    {
        get
        {
            MainQuest mainQuest = Config.instance.SelectedPlayCharacter.MainQuest;
            return mainQuest != null && mainQuest.CompleteNpcId == NpcId && FindObjectOfType<PlayerControl>().CompleteQuest();
        }
    }

    // CreateNpc 가 이름("npc_0007")을 붙인 뒤: CPlayerObject.SetHUD 처럼 GameUI 에 이름판을 만든다.
    void Start()
    {
        if (m_gameUI == null)
            m_gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
        Transform trnfHUD = m_gameUI.CreateNPCHUD();
        trnfHUD.GetComponent<NPCHUDControl>().SetHUD(Config.instance.ContinentList.SelectMany(a => a.NpcList).First(a => a.NpcId == NpcId).Name, NpcId);
        m_rtrnfHUD = trnfHUD.GetComponent<RectTransform>();
    }

    // CPlayerObject.LateUpdate 처럼: 카메라 뒤에 있으면 감추고, 머리 위(2.3) 의 화면 위치를 따라간다.
    void LateUpdate()
    {
        if (m_rtrnfHUD == null || Camera.main == null)
            return;

        bool bActive = Vector3.Angle(Camera.main.transform.forward, transform.position - Camera.main.transform.position) <= 90;
        m_rtrnfHUD.gameObject.SetActive(bActive);
        Vector3 vecScreen = Camera.main.WorldToScreenPoint(transform.position + new Vector3(0f, 2.3f, 0f));
        m_rtrnfHUD.anchoredPosition3D = new Vector3(vecScreen.x / m_gameUI.canvas.scaleFactor, vecScreen.y / m_gameUI.canvas.scaleFactor, 0);
    }

    // 이름판은 GameUI 에 있으니 NPC 와 함께 지운다.
    void OnDestroy()
    {
        if (m_rtrnfHUD != null)
            Destroy(m_rtrnfHUD.gameObject);
    }

    public void OpenNpcPopup()
    {
        if (m_gameUI == null)
            m_gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
        m_gameUI.OnNpcDialogue(name);
    }
}
