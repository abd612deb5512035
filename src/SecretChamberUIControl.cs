/*
 * Drives the secret chamber HUD through the dungeon interfaces: Awake finds the panels,
 * AdaptDisplay wires the exit button and builds the state line, DungeonStart shows it,
 * UpdateDungeonState fills it, and the clear, fail and abandon calls end the run. m_bIsFinish is
 * the shared switch: once it is set, the exit button sends the exit request instead of asking to
 * abandon, and the result panel's close button sends the same exit.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 비밀의 방 던전 HUD: 진행 상태 알림(1 보스 처치, 3 비밀의 방 발견, 4 몬스터 처치, 5 모든 포탈 탐색),
/// 나가기 버튼(끝나기 전에는 확인 후 포기), 클리어/실패 결과창.
/// </summary>
public class SecretChamberUIControl : MonoBehaviour, IDungeonUI, IDungeonStateChange, IDungeonStart, iDungeonExit
{
    DungeonUI m_dungeonUI;

    Transform m_trnfResult;
    Transform m_trnfTime;
    Transform m_trnfInfo;
    Transform m_trnfState;

    /// <summary>
    /// Set by DisplayResult and UpdateDungeonAbandon and never cleared in this class.
    /// </summary>
    bool m_bIsFinish = false;

    void Awake()
    {
        m_dungeonUI = transform.GetComponent<DungeonUI>();

        m_trnfResult = transform.Find("PanelResult");
        Transform panelBackground = transform.Find("PanelBackground");
        m_trnfTime = panelBackground.Find("ImageTimeBg");
        m_trnfInfo = panelBackground.Find("ImageInfoBg");
    }

    public void AdaptDisplay()
    {
        m_trnfTime.Find("ButtonOut/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_001"];
        // Listeners are removed first so repeated AdaptDisplay calls don't stack
        // OnClickExitButton.
        m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.AddListener(OnClickExitButton);

        // Stays null until AdaptDisplay runs, which is why UpdateDungeonState checks it before
        // writing.
        m_trnfState = m_dungeonUI.CreateTextInfo(m_dungeonUI.GetInDungeonObject("TextInfo0"), m_trnfInfo.Find("ImageBg"));
        // Hidden until DungeonStart turns it on.
        m_trnfInfo.gameObject.SetActive(false);
    }

    public void LoadControllerEvent()
    {
    }

    private void OnClickExitButton()
    {
        // Before the end, the alert's confirm sends the abandon request; UpdateDungeonAbandon then
        // sets m_bIsFinish so the next press sends exit.
        if (m_bIsFinish)
            SecretChamberController.Inst.SendSecretChamberExit();
        else
            m_dungeonUI.OpenAlertPopup(Config.instance.Dic["A28_TXT_086"], SecretChamberController.Inst.SendSecretChamberAbandon);
    }

    public void DungeonStart()
    {
        m_trnfInfo.gameObject.SetActive(true);
    }

    /// <summary>
    /// 상태 번호를 정보 줄에 표시하고, 모든 포탈을 탐색(5)하면 나가기 화살표를 띄운다.
    /// </summary>
    public void UpdateDungeonState(int nState)
    {
        if (m_trnfState != null)
            m_trnfState.Find("Value").GetComponent<Text>().text = nState.ToString();

        // Any other state only updates the number.
        if (nState == 5)
            m_dungeonUI.OpenOutArrow();
    }

    public void DisplayDungeonClear(object eventBody)
    {
        DisplayResult("DisplayDungeonClear");
    }

    public void DisplayDungeonFail(object eventBody)
    {
        DisplayResult("DisplayDungeonFail");
    }

    public void UpdateDungeonAbandon(object responseBody)
    {
        m_bIsFinish = true;
    }

    private void DisplayResult(string sDisplayName)
    {
        StopAllCoroutines();
        m_bIsFinish = true;

        // Resets the result area before the clear or fail display is created under PanelResult.
        m_dungeonUI.InitResultDisplay();
        m_dungeonUI.CreateObject(m_trnfResult, sDisplayName);
        // The display is found by the same name passed to CreateObject, "DisplayDungeonClear" or
        // "DisplayDungeonFail".
        Transform trnfResultDisplay = m_trnfResult.Find(sDisplayName);

        Button btnClose = trnfResultDisplay.Find("ButtonClose").GetComponent<Button>();
        btnClose.onClick.RemoveAllListeners();
        // Closing the result leaves the dungeon through DungeonExit.
        btnClose.onClick.AddListener(DungeonExit);
        m_trnfResult.gameObject.SetActive(true);
    }

    public void DungeonExit()
    {
        SecretChamberController.Inst.SendSecretChamberExit();
    }
}
