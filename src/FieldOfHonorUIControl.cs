/*
 * Runs the HUD of a field-of-honor dungeon through the dungeon interfaces it implements. Awake
 * caches the DungeonUI component and the result, time and info panels. AdaptDisplay then labels
 * and wires the exit button and hides the info panel until DungeonStart shows it. Clear, fail and
 * abandon all go through DisplayResult, which marks the run finished. After that, the exit button
 * sends the exit at once instead of asking to abandon.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 결투장(FieldOfHonor) 던전 HUD: 나가기 버튼(끝나기 전에는 확인 후 포기), 승리/패배 결과창.
/// </summary>
public class FieldOfHonorUIControl : MonoBehaviour, IDungeonUI, IDungeonStart, iDungeonExit
{
    DungeonUI m_dungeonUI;

    Transform m_trnfResult;
    Transform m_trnfTime;
    Transform m_trnfInfo;

    /// <summary>
    /// 승리/패배/포기 결과를 받은 뒤에는 나가기 버튼이 포기 대신 퇴장을 보낸다.
    /// </summary>
    bool m_bIsFinish = false;

    void Awake()
    {
        // The DungeonUI must be on the same GameObject, because it supplies both the alert popup
        // and the result window.
        m_dungeonUI = transform.GetComponent<DungeonUI>();

        m_trnfResult = transform.Find("PanelResult");
        Transform panelBackground = transform.Find("PanelBackground");
        m_trnfTime = panelBackground.Find("ImageTimeBg");
        m_trnfInfo = panelBackground.Find("ImageInfoBg");
    }

    public void AdaptDisplay()
    {
        m_trnfTime.Find("ButtonOut/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_001"];

        // Removing the listeners first means repeated AdaptDisplay calls bind OnClickExitButton
        // only once.
        m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.AddListener(OnClickExitButton);
        m_trnfInfo.gameObject.SetActive(false);
    }

    public void LoadControllerEvent()
    {
    }

    private void OnClickExitButton()
    {
        // Before a result arrives, leaving asks for confirmation and then sends abandon. After a
        // result, it sends the exit without asking.
        if (m_bIsFinish)
            FieldOfHonorController.Inst.SendFieldOfHonorExit();
        else
            m_dungeonUI.OpenAlertPopup(Config.instance.Dic["A28_TXT_086"], FieldOfHonorController.Inst.SendFieldOfHonorAbandon);
    }

    public void DungeonStart()
    {
        m_trnfInfo.gameObject.SetActive(true);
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
        // An abandon shows the same fail window as a lost run.
        DisplayResult("DisplayDungeonFail");
    }

    private void DisplayResult(string sDisplayName)
    {
        // Stops any coroutine still running on this component before the result window is shown.
        StopAllCoroutines();
        m_bIsFinish = true;

        m_dungeonUI.InitResultDisplay();
        // The next line finds the window by the same name passed here, so that name must match a
        // child under PanelResult.
        m_dungeonUI.CreateObject(m_trnfResult, sDisplayName);
        Transform trnfResultDisplay = m_trnfResult.Find(sDisplayName);

        Button btnClose = trnfResultDisplay.Find("ButtonClose").GetComponent<Button>();
        // Clearing before binding leaves DungeonExit as the close button's only handler.
        btnClose.onClick.RemoveAllListeners();
        btnClose.onClick.AddListener(DungeonExit);
        m_trnfResult.gameObject.SetActive(true);
    }

    public void DungeonExit()
    {
        FieldOfHonorController.Inst.SendFieldOfHonorExit();
    }
}
