/*
 * Shows a battle-power change toast. SetToast sets the arrow and colors from the sign, then a
 * coroutine counts the number up, pulses the scale, and slides the toast toward a target while
 * shrinking it. OnEndSequence fires once, halfway through the slide, and the object deactivates at
 * the end. SetToast must follow Awake, which caches the components it uses.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using DG.Tweening;

public class BattlePowerToast : MonoBehaviour 
{
	public delegate void EndSequenceDelegate();
    /// <summary>
    /// Raised once per sequence, when the slide passes its halfway point.
    /// </summary>
    public event EndSequenceDelegate OnEndSequence;
	
    private Text m_messageTextComponent;
    private Gradient m_messageTextGradient;
    private Image m_arrowImageComponent;
    private RectTransform m_rectTransform;
    
    private void Awake()
    {
        this.m_rectTransform = GetComponent<RectTransform>();

        this.m_messageTextComponent = base.transform.Find("Message/Text").GetComponent<Text>();
        this.m_messageTextGradient = this.m_messageTextComponent.gameObject.GetComponent<Gradient>();
        this.m_arrowImageComponent = base.transform.Find("Message/Image").GetComponent<Image>();
    }
	
    public void SetToast(int nBattlePower, Vector2 moveTo)
    {
        // A zero change hides the arrow and keeps the previous sprite and gradient.
        this.m_arrowImageComponent.gameObject.SetActive(nBattlePower != 0);
		
        if (nBattlePower > 0)
        {
            this.m_arrowImageComponent.sprite = Config.instance.LoadBundleAsset<Sprite>("gui_toast", "ico_up");
            this.m_messageTextGradient.StartColor = new Color32(227, 255, 42, 255);
            this.m_messageTextGradient.EndColor = new Color32(116, 229, 33, 255);
        }
        else if (nBattlePower < 0)
        {
            this.m_arrowImageComponent.sprite = Config.instance.LoadBundleAsset<Sprite>("gui_toast", "ico_down");
            this.m_messageTextGradient.StartColor = new Color32(255, 176, 5, 255);
            this.m_messageTextGradient.EndColor = new Color32(255, 0, 0, 255);
        }
		
        // Resets the scale, because the previous sequence ended with the toast shrunk to zero.
        transform.localScale = Vector3.one;
		
        nBattlePower = Mathf.Abs(nBattlePower);

        StartCoroutine(this.BattlePowerSequence(nBattlePower, moveTo));
    }
	
    private IEnumerator BattlePowerSequence(int nBattlePower, Vector2 moveTo)
    {
        // 초기화
        float startTime = Time.time;
        int numberIncreaseIteration = 25;
        // Integer division happens before scaling. For 1000, 1000/25 is 40, times 0.97 is 38.8,
        // which rounds up to 39. The loop shows 0 through 936, then the line after the loop snaps
        // to 1000.
        int messageBattlePowerIncrease = Mathf.CeilToInt((nBattlePower / numberIncreaseIteration) * 0.97f);
        int messageBattlePower = 0;

        // 전투력 증가
        float increaseBattlePowerInterval = 0.025f;

        // Small values count by ones with a longer interval. For 10, 25/10 is 2, so the interval
        // is 0.05 seconds over 10 steps. For 0 the loop does not run.
        if (nBattlePower <= numberIncreaseIteration)
        {
            if (nBattlePower > 0)
                increaseBattlePowerInterval = (numberIncreaseIteration / nBattlePower) * increaseBattlePowerInterval;
            numberIncreaseIteration = nBattlePower;
            messageBattlePowerIncrease = 1;
        }

        for (int i = 0; i < numberIncreaseIteration; i++)
        {
            this.m_messageTextComponent.text = string.Format(Config.instance.Dic["A02_TXT_013"], messageBattlePower);;
            messageBattlePower += messageBattlePowerIncrease;

            yield return new WaitForSeconds(increaseBattlePowerInterval);
        }

		// The final text always shows the exact absolute value, whatever the steps reached.
		messageBattlePower = nBattlePower;
        this.m_messageTextComponent.text = string.Format(Config.instance.Dic["A02_TXT_013"], messageBattlePower);
        
		m_rectTransform.DOScale(1.5f, 0.2f);
		yield return new WaitForSeconds(0.2f);

		m_rectTransform.DOScale(1.0f, 0.4f);
		// Waits 0.8 seconds, longer than the 0.4-second shrink back, so the toast holds at normal
		// size before moving.
		yield return new WaitForSeconds(0.8f);

		float duration = 1.0f;

		if (true)
		{
			Vector2 startPosition = m_rectTransform.anchoredPosition;
			
			bool endEventDispatched = false;

			// Over one second, an expo ease-out moves the toast from its current anchored position
			// to moveTo and scales it from 1 toward 0.
			for (float t = 0; t < duration; t += Time.deltaTime)
			{
				float tween = TweenFunctions.EaseExpoOut(0, 1.0f, t, duration);

		        m_rectTransform.anchoredPosition = Vector2.Lerp(startPosition, moveTo, tween);

		        transform.localScale = (1.0f - tween) * Vector3.one;

				// The flag makes sure the end event is raised only once, even though the condition
				// stays true for the rest of the loop.
				if (t > (duration * 0.5f) && endEventDispatched == false)
				{
					if (this.OnEndSequence != null)
						this.OnEndSequence();

					endEventDispatched = true;
				}

				yield return null;
			}
		}

		gameObject.SetActive(false);
	}
}
