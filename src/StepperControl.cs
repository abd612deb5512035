/*
 * Runs a numeric stepper whose plus, minus and calculator controls do not change the value
 * themselves. They only raise events carrying the parent object's name, and any change happens in
 * the handlers of those events. Setting Value refreshes the label, and Start resets it to 0.
 * _internalValue holds the number being typed in the calculator until OK passes it to SetValue.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class StepperControl : MonoBehaviour
{
	private int _value;
	/// <summary>
	/// Number being typed in the calculator popup. It is seeded from Value when the popup opens and
	/// kept within the allowed range after each key.
	/// </summary>
	private int _internalValue;
	/// <summary>
	/// Lower bound for minus and for the calculator. It is only read in this class, so it keeps its
	/// default of 0.
	/// </summary>
	private int _minValue;

	public delegate void AddValueDelegate(string sNm);
	public delegate void SubtractValueDelegate(string sNm);
	public delegate void SetValueDelegate(string sNm, int value);
	public delegate int GetRemainStat();
	public event AddValueDelegate AddValue;
	public event SubtractValueDelegate SubtractValue;
	public event SetValueDelegate SetValue;
	public event GetRemainStat GetRemainStatEvent;

	public int Value
	{
		get { return _value; }
		set
		{
			_value = value;
			// The Text child is refreshed with group separators, so 1234 shows as 1,234.
			transform.Find("Text").GetComponent<Text>().text = _value.ToString("#,##0");
		}
	}

	private void Awake()
	{
		transform.Find("ButtonPlus").GetComponent<RepeatButton>().OnRepeatClick.AddListener(OnAddValue);
		transform.Find("ButtonMinus").GetComponent<RepeatButton>().OnRepeatClick.AddListener(OnSubstractValue);
		GetComponent<Button>().onClick.AddListener(CreatePopupCalculator);
	}

	private void Start()
	{
		Value = 0;
	}

	public void OnAddValue()
	{
		// Plus raises AddValue only while the character's StatPoint is at least Value + 1. The
		// parent's name identifies this stepper to the handler.
		if (Config.instance.SelectedPlayCharacter.StatPoint >= Value + 1)
			AddValue(transform.parent.name);
	}

	public void OnSubstractValue()
	{
		// Minus stops at _minValue: with a minimum of 0 and Value 0, no event is raised.
		if (_minValue <= Value - 1)
			SubtractValue(transform.parent.name);
	}

	public void OnClickNumber(int value, Text text)
	{

		// Digit keys append to the number and -1 removes the last digit; for example, 12 then 3
		// gives 123, then -1 gives 12.
		if (value >= 0 && value <= 9)
		{
			_internalValue *= 10;
			_internalValue += value;
		}
		else if (value == -1)
		{
			_internalValue = Mathf.FloorToInt(_internalValue * 0.1f);
		}
		
		// The upper bound is the remaining points plus the current Value. With 5 remaining and
		// Value 3, pressing 9 makes 39, which is clamped to 8.
		_internalValue = Mathf.Clamp(_internalValue, _minValue, GetRemainStatEvent() + Value);
		text.text = _internalValue.ToString();
		
	}

	public void CreatePopupCalculator()
	{
		// Each popup starts from the current value, so closing it without OK leaves Value
		// unchanged.
		_internalValue = Value;

		Transform trnfCalculatorPopup = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "PopupCalculator")).transform;
		trnfCalculatorPopup.name = "PopupCalculator";
		// The popup is parented under the Canvas2 object and stretched to fill it, with zero
		// offsets.
		trnfCalculatorPopup.SetParent(GameObject.Find("Canvas2").transform);
		trnfCalculatorPopup.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
		trnfCalculatorPopup.GetComponent<RectTransform>().localScale = Vector3.one;
		trnfCalculatorPopup.GetComponent<RectTransform>().offsetMin = Vector2.zero;
		trnfCalculatorPopup.GetComponent<RectTransform>().offsetMax = Vector2.zero;
		Transform calculatorBG = trnfCalculatorPopup.Find("PopupBackground");
		Transform trnfNumberList = calculatorBG.Find("NumberList");

		calculatorBG.Find("ImageQuantity/Text").GetComponent<Text>().text = Value.ToString();
		calculatorBG.Find("TextTitle").GetComponent<Text>().text = Config.instance.Dic["A03_NAME_015"];
		trnfNumberList.Find("ButtonOk/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_011"];

		calculatorBG.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() => Destroy(trnfCalculatorPopup.gameObject));
		trnfNumberList.Find("ButtonDel").GetComponent<Button>().onClick.AddListener(() => OnClickNumber(-1, calculatorBG.Find("ImageQuantity/Text").GetComponent<Text>()));
		// OK hands the typed number to SetValue with the parent's name and then closes the popup.
		// Value itself changes only if the handler sets it.
		trnfNumberList.Find("ButtonOk").GetComponent<Button>().onClick.AddListener(() =>
		{
			SetValue(transform.parent.name, _internalValue);
			Destroy(trnfCalculatorPopup.gameObject);
		});

		for (int i = 0; i < 10; ++i)
		{
			// Each digit button gets its own copy of the index so that its handler passes the
			// right digit.
			int number = i;
			trnfNumberList.Find("Button" + i).GetComponent<Button>().onClick.AddListener(() => OnClickNumber(number, calculatorBG.Find("ImageQuantity/Text").GetComponent<Text>()));
		}
	}
}
