/*
 * Binds one row of the monitor to a single animator parameter whose name, type and current value
 * are read by reflection from the object passed to Initialize. Initialize must run first: it fills
 * the labels, caches the toggle and input field, and shows only the widget the type uses. Bool
 * values leave through the toggle's change listener, while Int and Float values and Trigger
 * firings leave through InvokeParameter, which the row's button or an outside shortcut calls.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 캐릭터 모니터의 애니메이터 파라미터 한 줄: 안내 글자(단축키), 이름, 값 입력. 값이 바뀌거나 단축키로 실행하면
/// 파라미터 이름과 값을 알린다 (bool 은 토글, trigger 는 실행, int/float 는 입력 칸의 값).
/// </summary>
public class CharacterMonitorParameterControl : MonoBehaviour
{
    public event Action<string, bool> OnValueChangedBool;
    public event Action<string, float> OnValueChangedFloat;
    public event Action<string, int> OnValueChangedInt;
    public event Action<string> OnActivatedTrigger;

    private string m_sParameterName;
    private AnimatorControllerParameterType m_parameterType;
    private Toggle m_toggle;
    private InputField m_inputField;

    /// <summary>
    /// parameterValue 는 모니터의 AnimatorParameterValue (parameterName, parameterType, boolValue, intValue, floatValue).
    /// </summary>
    public void Initialize(string sGuide, object parameterValue)
    {
        // Fields are found by name; if the passed object lacks one, GetField returns null and the
        // following GetValue call throws.
        Type valueType = parameterValue.GetType();
        m_sParameterName = (string)valueType.GetField("parameterName").GetValue(parameterValue);
        m_parameterType = (AnimatorControllerParameterType)valueType.GetField("parameterType").GetValue(parameterValue);

        transform.Find("TextGuide").GetComponent<Text>().text = sGuide;
        transform.Find("TextName").GetComponent<Text>().text = m_sParameterName;

        m_toggle = transform.Find("Toggle").GetComponent<Toggle>();
        m_inputField = transform.Find("InputField").GetComponent<InputField>();
        m_toggle.gameObject.SetActive(m_parameterType == AnimatorControllerParameterType.Bool);
        // A Trigger row shows neither widget, only the button.
        m_inputField.gameObject.SetActive(m_parameterType == AnimatorControllerParameterType.Int || m_parameterType == AnimatorControllerParameterType.Float);

        switch (m_parameterType)
        {
            case AnimatorControllerParameterType.Bool:
                // Setting isOn before adding the listener keeps the starting value from raising
                // OnValueChangedBool.
                m_toggle.isOn = (bool)valueType.GetField("boolValue").GetValue(parameterValue);
                m_toggle.onValueChanged.AddListener((bool bOn) => { if (OnValueChangedBool != null) OnValueChangedBool(m_sParameterName, bOn); });
                break;
            case AnimatorControllerParameterType.Int:
                // Int and Float values are only displayed here; nothing is sent until
                // InvokeParameter parses the field.
                m_inputField.text = valueType.GetField("intValue").GetValue(parameterValue).ToString();
                break;
            case AnimatorControllerParameterType.Float:
                m_inputField.text = valueType.GetField("floatValue").GetValue(parameterValue).ToString();
                break;
        }

        Button button = transform.Find("Button").GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(InvokeParameter);
    }

    /// <summary>
    /// 단축키/버튼: bool 은 뒤집고, trigger 는 실행하고, 숫자는 입력 칸의 값을 보낸다.
    /// </summary>
    public void InvokeParameter()
    {
        switch (m_parameterType)
        {
            case AnimatorControllerParameterType.Bool:
                // Flipping isOn fires the toggle listener added in Initialize, which raises
                // OnValueChangedBool, so Bool needs no direct event call here.
                m_toggle.isOn = !m_toggle.isOn;
                break;
            case AnimatorControllerParameterType.Trigger:
                if (OnActivatedTrigger != null)
                    OnActivatedTrigger(m_sParameterName);
                break;
            case AnimatorControllerParameterType.Int:
                int nValue;
                // Text such as "12" sends 12; empty or non-numeric text like "abc" fails TryParse
                // and sends nothing.
                if (int.TryParse(m_inputField.text, out nValue) && OnValueChangedInt != null)
                    OnValueChangedInt(m_sParameterName, nValue);
                break;
            case AnimatorControllerParameterType.Float:
                float fValue;
                if (float.TryParse(m_inputField.text, out fValue) && OnValueChangedFloat != null)
                    OnValueChangedFloat(m_sParameterName, fValue);
                break;
        }
    }
}
