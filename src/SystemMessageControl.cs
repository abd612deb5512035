/*
 * Shows queued system messages one at a time for five seconds each: AddMessage enqueues and starts
 * display when idle, Update advances once the time is up, and DisplayNext hides the panel when the
 * queue is empty. Three messages added at 0 s show at 0, 5 and 10 s, and the panel hides at 15 s.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 시스템 메시지 패널: 받은 메시지를 차례로 일정 시간씩 보여준다. 보여줄 메시지가 없으면 패널 내용을 숨긴다.
/// </summary>
public class SystemMessageControl : MonoBehaviour
{
    private const float k_fDisplayTime = 5.0f;

    private Queue<string> m_messageQueue = new Queue<string>();
    private Transform m_trnfMessage;
    private Text m_textMessage;
    private float m_fEndTime;
    private bool m_bDisplaying;

    void Awake()
    {
        m_trnfMessage = transform.Find("Message");
        m_textMessage = m_trnfMessage.Find("Text").GetComponent<Text>();
        m_trnfMessage.gameObject.SetActive(false);
    }

    public void AddMessage(string sMessage)
    {
        m_messageQueue.Enqueue(sMessage);
        if (!m_bDisplaying)
            DisplayNext();
    }

    void Update()
    {
        // Time.time follows the time scale, so a paused game holds the current message.
        if (m_bDisplaying && Time.time >= m_fEndTime)
            DisplayNext();
    }

    private void DisplayNext()
    {
        if (m_messageQueue.Count == 0)
        {
            m_bDisplaying = false;
            m_trnfMessage.gameObject.SetActive(false);
            return;
        }

        m_bDisplaying = true;
        m_textMessage.text = m_messageQueue.Dequeue();
        m_trnfMessage.gameObject.SetActive(true);
        m_fEndTime = Time.time + k_fDisplayTime;
    }
}
