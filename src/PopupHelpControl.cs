/*
 * Shows a help popup whose image, title and description come from a help entry looked up by id. It
 * also stores a "ShowHelp" choice as 1 or 0 in PlayerPrefs and raises HelpConfirm when the button
 * is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupHelpControl : MonoBehaviour
{
	private Transform m_trnfBg;

	public delegate void HelpConfirmDelegate();

	public event HelpConfirmDelegate HelpConfirm;

	// Use this for initialization
	void Awake ()
	{
		m_trnfBg = transform.Find ("PopupBackground");

		// Seeds the key with 0 so InitUI always reads a stored value.
		if (!PlayerPrefs.HasKey ("ShowHelp"))
			PlayerPrefs.SetInt ("ShowHelp", 0);
	}

	void Start ()
	{
		InitUI ();
	}

	private void InitUI ()
	{
		// Toggle
		Toggle toggle = m_trnfBg.Find ("Toggle").GetComponent<Toggle> ();
		toggle.transform.Find ("Label").GetComponent<Text> ().text = Config.instance.Dic ["A36_TXT_001"];
		toggle.onValueChanged.RemoveAllListeners ();
		// The listener is added after isOn is set, so loading the saved state does not write it
		// back.
		toggle.isOn = (PlayerPrefs.GetInt ("ShowHelp") == 1) ? true : false;
		toggle.onValueChanged.AddListener ((value) => {
			PlayerPrefs.SetInt ("ShowHelp", (value) ? 1 : 0);
		});

		// Button
		Button btn = m_trnfBg.Find ("Button").GetComponent<Button> ();
		btn.transform.Find ("Text").GetComponent<Text> ().text = Config.instance.Dic ["A36_BTN_001"];
		btn.onClick.RemoveAllListeners ();
		btn.onClick.AddListener (OnConfirm);
	}

	private void OnConfirm ()
	{
		HelpConfirm.Invoke ();
	}

	public void DisplayHelp (int nEntryId)
	{
		HelpEntry helpEntry = Config.instance.HelpEntryList.Find (a => a.EntryId == nEntryId);

		// Load Help Image
		Sprite helpImage = Config.instance.LoadBundleAsset<Sprite> ("loadingimages", helpEntry.ImageName);

		Transform trnfHelpImage = m_trnfBg.Find ("ImageHelp");

		// Image
		trnfHelpImage.Find ("ImageIco").GetComponent<Image> ().sprite = helpImage;

		// Title
		m_trnfBg.Find ("ImageTitle/Text").GetComponent<Text> ().text = helpEntry.Title;

		// Description
		trnfHelpImage.Find ("TextDes").GetComponent<Text> ().text = helpEntry.Description;
	}
}
