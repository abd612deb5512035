/*
 * Shows one shared modal question with up to two buttons. Instance returns the cached panel,
 * otherwise the first ModalPanel in the scene, otherwise a new GameObject with the component.
 * NewChoice fills the text and both buttons. Each shown button closes the panel before its action
 * runs, in listener order. This lets an action open a new choice without that choice being hidden
 * again.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 화면에 하나 있는 모달 알림/확인 창. 버튼을 누르면 창을 닫고 그 버튼의 동작을 부른다 (동작이 새 선택을 열 수 있다).
/// </summary>
public class ModalPanel : MonoBehaviour
{
    private static ModalPanel modalPanel;

    private GameObject m_objPanel;
    private Text m_textQuestion;
    private Button m_button1;
    private Button m_button2;

    public static ModalPanel Instance()
    {
        if (modalPanel == null)
        {
            modalPanel = FindObjectOfType<ModalPanel>();
            if (modalPanel == null)
                modalPanel = new GameObject("ModalPanel").AddComponent<ModalPanel>();
        }
        return modalPanel;
    }

    void Awake()
    {
        m_objPanel = transform.Find("Panel").gameObject;
        m_textQuestion = transform.Find("Panel/Question").GetComponent<Text>();
        m_button1 = transform.Find("Panel/Button1").GetComponent<Button>();
        m_button2 = transform.Find("Panel/Button2").GetComponent<Button>();
        m_objPanel.SetActive(false);
    }

    public void NewChoice(ModalPanelDetails details)
    {
        m_objPanel.SetActive(true);
        m_textQuestion.text = details.question;
        SetButton(m_button1, details.button1Details);
        SetButton(m_button2, details.button2Details);
    }

    private void SetButton(Button button, EventButtonDetails buttonDetails)
    {
        // Removes the listeners left from the previous choice, so actions never pile up across
        // calls.
        button.onClick.RemoveAllListeners();
        // A null detail hides that button; for example, passing only button1Details gives a
        // one-button alert.
        button.gameObject.SetActive(buttonDetails != null);
        if (buttonDetails == null)
            return;

        button.onClick.AddListener(ClosePanel);
        if (buttonDetails.action != null)
            button.onClick.AddListener(buttonDetails.action);
        button.transform.Find("Text").GetComponent<Text>().text = buttonDetails.buttonTitle;
        // The button is re-enabled each time, which undoes any earlier SetButton1(false).
        button.interactable = true;
    }

    public void SetQuestion(string sQuestion)
    {
        m_textQuestion.text = sQuestion;
    }

    /// <summary>
    /// Only changes whether button 1 can be pressed; the button stays visible either way.
    /// </summary>
    public void SetButton1(bool bInteractable)
    {
        m_button1.interactable = bInteractable;
    }

    public void ClosePanel()
    {
        m_objPanel.SetActive(false);
    }
}
