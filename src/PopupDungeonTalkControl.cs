/*
 * Plays an in-dungeon dialogue. The caller passes an array of TalkScriptElement lines, which are
 * queued and shown one at a time with a speaker face and name. Each line is typed out by a
 * coroutine that shows about two characters per fixed update, and the Next button stays disabled
 * until the line is complete. Pressing Next dequeues the following line; when the queue is empty,
 * the popup is closed through GameUI. Awake must run before StartTalk, because it caches the UI
 * references.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using RTLService;
using ClientCommon;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One line of dialogue. content is a dictionary key, not the text itself; nameKey and faceFileName
/// take the special value "Player" for the player's character.
/// </summary>
public class TalkScriptElement
{
    public string nameKey;
    public string faceFileName;
    public string content;

    public TalkScriptElement(string sNameKey, string sFaceFileName, string sContent)
    {
        nameKey = sNameKey;
        faceFileName = sFaceFileName;
        content = sContent;
    }
}

public class PopupDungeonTalkControl : MonoBehaviour
{
    private GameUI _gameUI;
    private Transform m_trnfBg;
    private Text m_tScriptText;
    private Text m_textNameTitle;
    private Button m_buttonNext;
    private Image m_buttonImageNext;
    private Image m_imageFace;
    private TalkScriptElement m_currentTalkScript;
    /// <summary>
    /// Lines still to be shown. The current line has already been dequeued into
    /// m_currentTalkScript.
    /// </summary>
    private Queue<TalkScriptElement> m_queueScripts = new Queue<TalkScriptElement>();

    void Awake()
    {
        _gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
        m_trnfBg = transform.Find("PopupBackground");
        m_buttonNext = m_trnfBg.Find("ButtonNext").GetComponent<Button>();
        m_buttonImageNext = m_trnfBg.Find("ButtonNext/Image").GetComponent<Image>();
        m_imageFace = m_trnfBg.Find("ImageNpc").GetComponent<Image>();
        m_tScriptText = m_trnfBg.Find("TextContents/Viewport/Text").GetComponent<Text>();
        m_textNameTitle = m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>();
        InitDisplay();
        InitString();
    }

    private void InitString()
    {
        m_trnfBg.Find("ButtonNext/Text").GetComponent<Text>().text = Config.instance.Dic["A08_BTN_014"];
    }

    private void InitDisplay()
    {
        m_trnfBg.Find("ButtonNext").GetComponent<Button>().interactable = false;
        m_trnfBg.Find("ButtonNext/Image").gameObject.SetActive(true);
    }

    /// <summary>
    /// A "Player" face is built from the character's ids: ParentHeroId 3 with FaceId 2 gives
    /// "npc_3002", loaded from gui_quests. Any other face is loaded by its name from gui_indungeon.
    /// </summary>
    private void ChangeFace(string faceFileName)
    {
        Sprite sprFace = null;

        if (faceFileName == "Player")
        {
            faceFileName = "npc_" + (Config.instance.SelectedPlayCharacter.ParentHeroId * 1000 + Config.instance.SelectedPlayCharacter.FaceId);
            sprFace = Config.instance.LoadBundleAsset<Sprite>("gui_quests", faceFileName);
        }
        else
        {
            sprFace = Config.instance.LoadBundleAsset<Sprite>("gui_indungeon", faceFileName);
        }

        // get a sprite
        m_imageFace.sprite = sprFace;

        // simply set the alpha of the image to 0 if the sprite is not found
        m_imageFace.color = (sprFace == null) ? Color.clear : Color.white;
    }

    /// <summary>
    /// A key missing from the dictionary shows "INVALID_NAMEKEY" instead of throwing.
    /// </summary>
    private void ChangeName(string nameKey)
    {
        if (nameKey == "Player")
        {
            m_textNameTitle.text = RTL.Convert(Config.instance.SelectedPlayCharacter.Name, RTL.NumberFormat.Keep, false);
        }
        else
        {
            if (!Config.instance.Dic.ContainsKey(nameKey))
            {
                m_textNameTitle.text = "INVALID_NAMEKEY";
            }
            else
            {
                m_textNameTitle.text = Config.instance.Dic[nameKey];
            }
        }
    }

    /// <summary>
    /// Returns false when no line is left; otherwise it makes the next line current and updates the
    /// face and name, leaving the text to the coroutine.
    /// </summary>
    private bool MoveNextScript()
    {
        if (m_queueScripts.Count <= 0)
        {
            return false;
        }

        m_currentTalkScript = m_queueScripts.Dequeue();
        ChangeFace(m_currentTalkScript.faceFileName);
        ChangeName(m_currentTalkScript.nameKey);
        return true;
    }

    //본격적으로 대화가 시작됨 첫번쨰 스크립트를 출력시키는 역할을 함
    public void StartTalk(TalkScriptElement[] scripts)
    {
        for (int index = 0; index < scripts.Length; index++)
        {
            m_queueScripts.Enqueue(scripts[index]);
        }

        // 대사팝업 기본상태 설정.
        OnNextScript();
        StartCoroutine(TextOutputAWard());
    }

    /// <summary>
    /// Bound to the Next button. It clears the text and locks the button until the new line has
    /// been typed out; with no lines left, it closes the popup.
    /// </summary>
    public void OnNextScript()
    {
        if (MoveNextScript())
        {
            m_tScriptText.text = string.Empty;
            m_trnfBg.Find("ButtonNext").GetComponent<Button>().interactable = false;
            m_trnfBg.Find("ButtonNext/Image").gameObject.SetActive(true);
            StartCoroutine(TextOutputAWard());
        }
        else
        {
            _gameUI.CloseDungeonTalkPopup();
        }
    }

    //대사 출력
    public IEnumerator TextOutputAWard()
    {
        StringBuilder sb = new StringBuilder();
        int numAddCharacter = 2;

        CharEnumerator strEnum = (Config.instance.Dic[m_currentTalkScript.content] as string).GetEnumerator();
        while (strEnum.MoveNext())
        {
            sb.Append(strEnum.Current);
            m_tScriptText.text = sb.ToString();
            yield return new WaitForFixedUpdate();

            for(int counting = 1; counting < numAddCharacter; counting++)
            {
                if(strEnum.MoveNext() == false)
                {
                    m_buttonNext.interactable = true;
                    m_buttonImageNext.gameObject.SetActive(false);
                    yield break;
                }
                sb.Append(strEnum.Current);
                m_tScriptText.text = sb.ToString();
            }
        }

        m_buttonNext.interactable = true;
        m_buttonImageNext.gameObject.SetActive(false);
    }
}
