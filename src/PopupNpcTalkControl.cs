/*
 * Plays the current main quest's dialogue lines one at a time, typing each line into the text box
 * and showing the speaker's portrait and name. Awake loads the quest, continent and UI nodes,
 * locks the Next button, then shows line zero. OnNextScript advances through the lines, and after
 * the last one it ends the talk, which may start the quest or show the tutorial arrow, and closes
 * the popup through GameUI. Only TextOutputAWard unlocks Next, so the player cannot move on while
 * a line is still being typed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using RTLService;

public class PopupNpcTalkControl : MonoBehaviour
{
    private GameUI _gameUI;
    Transform m_trnfBg;
    Transform m_trnfQstRst;
    Character m_character;

    private int m_nNowScriptNum;
    private int m_nMaxScriptNum;
    private string m_sScript;
    private Text tScriptText;

    private string npcNum;
    private string characterNum;

    private int m_nQstRewardExp;
    private int m_nQstRewardGold;
    private List<int> m_QstRewardItems;
    private Continent m_continent;

    private MainQuest m_mainQuest;

    // Use this for initialization
    void Awake()
    {
        // The quest and continent both come from the selected play character; the continent is
        // looked up by id and later supplies NPC names.
        m_mainQuest = Config.instance.SelectedPlayCharacter.MainQuest;
        m_continent = Config.instance.ContinentList.Find(a => a.ContinentId == Config.instance.SelectedPlayCharacter.ContinentId);

        _gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
        m_trnfBg = transform.Find("PopupBackground");

        tScriptText = m_trnfBg.Find("TextContents/Viewport/Text").GetComponent<Text>();
        m_character = Config.instance.SelectedPlayCharacter;

        InitDisplay();

        m_nNowScriptNum = 0;
        // The count is read after InitDisplay and before InitString, which starts typing line
        // m_nNowScriptNum, so the index must already be zero here.
        m_nMaxScriptNum = m_mainQuest.MainQuestDialogueList.Count;

        InitString();

        // Runs after InitString and overwrites the title it set with the speaker of the current
        // line.
        ChangeNpcImage();
    }

    void InitString()
    {
        m_trnfBg.Find("ButtonNext/Text").GetComponent<Text>().text = Config.instance.Dic["A08_BTN_014"];

        m_sScript = m_mainQuest.MainQuestDialogueList[m_nNowScriptNum].Dialogue;
        StartCoroutine(TextOutputAWard());

        // The title comes from the first line: NpcId 0 means the player character speaks,
        // otherwise it is the continent's NPC with that id.
        if (m_mainQuest.MainQuestDialogueList[0].NpcId == 0)
        {
            m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = RTL.Convert(m_character.Name, RTL.NumberFormat.Keep);
        }
        else
        {
            m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = m_continent.NpcList.Find(a => a.NpcId == m_mainQuest.MainQuestDialogueList[0].NpcId).ToString();
        }
    }

    void InitDisplay()
    {
        if (m_mainQuest.MainQuestId == 1)
        {
            m_trnfBg.gameObject.SetActive(true);
        }

        m_trnfBg.Find("ButtonNext").GetComponent<Button>().interactable = false;
        m_trnfBg.Find("ButtonNext/Image").gameObject.SetActive(true);
    }

    void ChangeNpcImage()
    {
        if (m_mainQuest.MainQuestDialogueList[m_nNowScriptNum].NpcId == 0)
        {
            // The player portrait name joins ParentHeroId, "00" and FaceId, so ParentHeroId 1 with
            // FaceId 2 loads npc_1002.
            m_trnfBg.Find("ImageNpc").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_quests", "npc_" + m_character.ParentHeroId + "00" + m_character.FaceId);
            m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = RTL.Convert(m_character.Name, RTL.NumberFormat.Keep);
        }
        else
        {
            // NPC ids are padded to four digits, so 15 gives npc_0015; if that sprite is missing,
            // npc_0002 is loaded instead.
            Sprite ss = Config.instance.LoadBundleAsset<Sprite>("gui_quests", "npc_" + m_mainQuest.MainQuestDialogueList[m_nNowScriptNum].NpcId.ToString("0000"));
            if (ss == null)
                ss = Config.instance.LoadBundleAsset<Sprite>("gui_quests", "npc_" + "0002");

            m_trnfBg.Find("ImageNpc").GetComponent<Image>().sprite = ss;
            m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = m_continent.NpcList.Find(a => a.NpcId == m_mainQuest.MainQuestDialogueList[m_nNowScriptNum].NpcId).Name;
        }
    }

    public void OnNextScript()
    {
        // With three lines the index moves from 0 to 1 to 2; pressing Next on index 2 takes the
        // else branch and ends the talk.
        if (m_nNowScriptNum < m_nMaxScriptNum - 1)
        {
            // The text must be cleared because the typing coroutine appends to it and compares its
            // length with the new script.
            tScriptText.text = string.Empty;
            m_trnfBg.Find("ButtonNext").GetComponent<Button>().interactable = false;
            m_trnfBg.Find("ButtonNext/Image").gameObject.SetActive(true);
            m_nNowScriptNum++;

            //rst
            m_sScript = m_mainQuest.MainQuestDialogueList[m_nNowScriptNum].Dialogue;
            StartCoroutine(TextOutputAWard());

            //image
            ChangeNpcImage();
        }
        else
        {
            OnNpcTalkEnd();
            _gameUI.CloseNpcTalkPopup();
        }
    }

    public void OnNpcTalkEnd()
    {
        //Start quest if basic settings are on
        if (Config.instance.GameConfig.AutoQuestBaseSetting)
            _gameUI.DoQuest1();
        else if (!Config.instance.GameConfig.AutoQuestBaseSetting && Config.instance.SelectedPlayCharacter.Tradition == 0)
        {
            // Tutorial - Makes the right quest arrow appear
            _gameUI.SetVisibleMainQuestArrow(true);
        }
    }

    public IEnumerator TextOutputAWard()
    {
        if (Config.instance.Language != "ar")
        {
            // Adds three characters per fixed update: a seven-character line shows 3, then 6, then
            // 7 characters, and Next unlocks once the text length equals the script length.
            int typingLength = 3;

            for (int i = 0; i < m_sScript.Length; i += typingLength)
            {

                yield return new WaitForFixedUpdate();

                for (int j = i; j < i + typingLength; j++)
                {
                    if (tScriptText.text.Length < m_sScript.Length)
                        tScriptText.text += m_sScript[j];
                    if (tScriptText.text.Length == m_sScript.Length)
                    {
                        m_trnfBg.Find("ButtonNext").GetComponent<Button>().interactable = true;
                        m_trnfBg.Find("ButtonNext/Image").gameObject.SetActive(false);
                        StopCoroutine("TextOutputAWard");
                    }
                }
            }
        }
        else
        {
            // Arabic text is shown whole at once instead of being typed out.
            tScriptText.text = m_sScript;
            m_trnfBg.Find("ButtonNext").GetComponent<Button>().interactable = true;
            m_trnfBg.Find("ButtonNext/Image").gameObject.SetActive(false);
            StopCoroutine("TextOutputAWard");

        }
    }

    void textScripltLengthCheck()
    {
    }
}
