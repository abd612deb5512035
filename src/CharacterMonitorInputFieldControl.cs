/*
 * Wires one input field and one button so that each click raises OnClickedSubmitButton with the
 * field's text as it reads at that moment.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 캐릭터 모니터의 입력 칸과 확인 버튼: 누르면 입력한 글자를 알린다.
/// </summary>
public class CharacterMonitorInputFieldControl : MonoBehaviour
{
    public event Action<string> OnClickedSubmitButton;

    private InputField m_inputField;

    public void Initialize()
    {
        m_inputField = transform.Find("InputField").GetComponent<InputField>();
        Button button = transform.Find("Button").GetComponent<Button>();
        // Clearing code-added listeners first stops repeated Initialize calls from sending
        // duplicate events per click.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            if (OnClickedSubmitButton != null)
                OnClickedSubmitButton(m_inputField.text);
        });
    }
}
