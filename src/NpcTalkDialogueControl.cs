/*
 * Drives the NPC talk popup. Awake caches the script text field and the continent of the selected
 * play character. ChangeNpcImage sets the portrait and title. TextOutput is a coroutine that types
 * the script in, then enables the Next button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class NpcTalkDialogueControl : MonoBehaviour
{

	Continent m_continent;

	Text m_scriptText;


	// Use this for initialization
	void Awake()
	{

		m_scriptText = transform.Find("PopupBackground/TextContents/Viewport/Text").GetComponent<Text>();

		// Only the continent matching the selected character's ContinentId is kept, so
		// ChangeNpcImage can title only NPCs listed in it.
		m_continent = Config.instance.ContinentList.Find(a => a.ContinentId == Config.instance.SelectedPlayCharacter.ContinentId);


	}

	public void ChangeNpcImage(int nNpcId)
	{
		// Id 0 uses the player's own character. For example, ParentHeroId 1 and FaceId 2 give the
		// sprite name "npc_1002".
		if(nNpcId == 0)
		{
			transform.Find("PopupBackground/ImageNpc").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_quests", "npc_" + Config.instance.SelectedPlayCharacter.ParentHeroId + "00" + Config.instance.SelectedPlayCharacter.FaceId );
			transform.Find("PopupBackground/ImageTitle/Text").GetComponent<Text>().text = RTLService.RTL.Convert(Config.instance.SelectedPlayCharacter.Name);
		}
		else
		{

			// The format "0000" pads the id to four digits, so 37 gives "npc_0037". A missing
			// sprite falls back to "npc_0002".
			Sprite sprite = Config.instance.LoadBundleAsset<Sprite>("gui_quests", "npc_" + nNpcId.ToString("0000"));

			if(sprite == null)
				sprite = Config.instance.LoadBundleAsset<Sprite>("gui_quests", "npc_0002");

			transform.Find("PopupBackground/ImageNpc").GetComponent<Image>().sprite = sprite;

			transform.Find("PopupBackground/ImageTitle/Text").GetComponent<Text>().text = m_continent.NpcList.Find(a => a.NpcId == nNpcId).Name;
		}


	}


    public void OnNextScript()
    {

	}

	public IEnumerator TextOutput(string npcScript)
	{


		// For "ar" the whole script is shown at once instead of being typed.
		if(Config.instance.Language != "ar")
		{
			int typingLength = 3;

			// Each pass waits one fixed update, appends up to three characters, then waits again.
			// A 7-character script runs passes at 0, 3 and 6, and the last pass appends one
			// character.
			for(int i = 0; i<npcScript.Length; i += typingLength)
			{

				yield return new WaitForFixedUpdate();


                for (int j = i; j < i + typingLength && j < npcScript.Length; j++)
                {
					m_scriptText.text += (npcScript[j]);
					// Characters are added to whatever the text field already holds, so it must be
					// empty beforehand for this length check to match the script's end.
					if(m_scriptText.text.Length >= npcScript.Length)
					{
						transform.Find("PopupBackground/ButtonNext").GetComponent<Button>().interactable = true;
						transform.Find("ButtonNext/Image").gameObject.SetActive(false);
						StopCoroutine("TextOutput");
					}
				}

				yield return new WaitForFixedUpdate();
			}
		}
		else
		{
			m_scriptText.text = npcScript;
			transform.Find("PopupBackground/ButtonNext").GetComponent<Button>().interactable = true;
			transform.Find("ButtonNext/Image").gameObject.SetActive(false);
			StopCoroutine("TextOutput");
		}
	}
}
