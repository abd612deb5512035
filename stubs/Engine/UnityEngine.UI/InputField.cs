// Stands in for the Unity engine: UnityEngine.UI.InputField. Setting text (cut to characterLimit) invokes
// onValueChanged and shows it in textComponent (by default the child "Text", as in Unity's input field).
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }

		public class OnChangeEvent : UnityEvent<string> { }

		string m_Text = "";
		int m_CharacterLimit;
		Text m_TextComponent;

		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public ContentType contentType { get; set; }

		public Text textComponent
		{
			get { return m_TextComponent ? m_TextComponent : (m_TextComponent = transform.Find("Text").GetComponent<Text>()); }
			set { m_TextComponent = value; }
		}

		public int characterLimit
		{
			get { return m_CharacterLimit; }
			set { m_CharacterLimit = value < 0 ? 0 : value; text = m_Text; }
		}

		public string text
		{
			get { return m_Text; }
			set
			{
				string v = value ?? "";
				if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit) v = v.Substring(0, m_CharacterLimit);
				if (v == m_Text) return;
				m_Text = v;
				textComponent.text = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
