/*
 * Drives an NPC's overhead HUD. SetHUD names the HUD after the NPC id, sets the name label, and
 * links the scene object "npc_" plus the padded id so the quest mark follows its QuestComplete.
 * OpenNpcPopup goes to that NPC when it was found, or else to GameUI's dialogue, passing the HUD's
 * name.
 */
using UnityEngine;
using UnityEngine.UI;

public class NPCHUDControl : MonoBehaviour
{
    private GameUI m_gameUI;
    
    private NPCControl m_npcControl;

    private Transform m_trnfQuestMark;
    private Transform m_trnfBuildingIcon;

    /// <summary>
    /// Needs SetHUD to have run first, since the quest mark reference is set there.
    /// </summary>
    public bool QuestComplete
    {
        set
        {
            m_trnfQuestMark.gameObject.SetActive(value);
        }
    }

	public void SetHUD(string sName, int nNpcId)
	{
		m_gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
        // The id is padded to four digits, so 42 gives "npcHUD_0042"; the same padding is used to
        // find "npc_0042" below.
        name = "npcHUD_" + nNpcId.ToString("0000");

        transform.Find("TextName").GetComponent<Text>().text = sName;

        m_trnfQuestMark = transform.Find("QuestMark");
        m_trnfQuestMark.gameObject.SetActive(false);

        transform.Find("TextName").GetComponent<Text>().color = new Color(255f / 255f, 213f / 255f, 44f / 255f);

        GameObject go = GameObject.Find("npc_" + nNpcId.ToString("0000"));
        if (go!= null)
        {
            m_npcControl = (NPCControl)go.GetComponent<NPCControl>();
            QuestComplete = m_npcControl.QuestComplete;
        }
	}
    public void OpenNpcPopup()
    {
        if (m_npcControl != null)
            m_npcControl.OpenNpcPopup();
        else if (m_gameUI != null)
            m_gameUI.OnNpcDialogue(name);
    }
}
