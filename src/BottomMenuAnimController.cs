/*
 * Plays the opening and closing animation for a row of bottom-menu buttons using DOTween. Awake
 * caches the first child of each direct child as the moving item, and OnEnable drops every item to
 * a hidden position, counts the active ones and starts StartCenterAnim, which raises items from
 * the centre outward in mirrored pairs. EndCenterAnim reverses this from the outside in and is
 * public so a caller can run it and wait on it. Both animations index items 0 to ActiveCount-1, so
 * they cover the first ActiveCount children.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BottomMenuAnimController : MonoBehaviour
{
	Transform[] Items;
	RectTransform[] ItemRects;

	/// <summary>
	/// All three positions have x and z of zero: TargetPositions is the resting spot,
	/// VerticesPosition an overshoot 20 units above it, and BasePositions the hidden spot 270 below
	/// it.
	/// </summary>
	private Vector3 BasePositions;
	private Vector3 VerticesPosition;
	private Vector3 TargetPositions;

	private int ActiveCount;

	public float duration = 0.2f;
	/// <summary>
	/// EndCenterAnim overwrites this with the length of its final wait.
	/// </summary>
	public float delay = 1.5f;

	private Vector3 StartPunchScaleSize = new Vector3(0.3f, 0.3f, 0.3f);
	private Vector3 EndPunchScaleSize = new Vector3(0.2f, 0.2f, 0.2f);

	private void Awake()
	{
		Items = new Transform[this.transform.childCount];
		ItemRects = new RectTransform[this.transform.childCount];

		TargetPositions = Vector3.zero;

		VerticesPosition = TargetPositions;
		VerticesPosition.y = 20f;

		BasePositions = TargetPositions;
		BasePositions.y = -270f;

		for (int i = 0; i < this.transform.childCount; i++)
		{
			Items[i] = this.transform.GetChild(i).GetChild(0);
			ItemRects[i] = Items[i].GetComponent<RectTransform>();
		}
	}

	private void OnEnable()
	{
		ActiveCount = 0;
		for (int i = 0; i < this.transform.childCount; i++)
		{
			Items[i].localPosition = BasePositions;

			if (Items[i].gameObject.activeSelf)
				ActiveCount++;
		}

		StartCoroutine(StartCenterAnim(duration));
	}


	/// <summary>
	/// The item rises to the overshoot point, then after duration settles to rest in half that
	/// time.
	/// </summary>
	IEnumerator OpenEndAnim(int index, float duration)
	{
		ItemRects[index].localScale = Vector3.one;
		yield return new WaitForSeconds(duration);
		Items[index].DOLocalMove(TargetPositions, duration * 0.5f);
	}

	IEnumerator CloseEndAnim(int index, float duration)
	{
		ItemRects[index].localScale = Vector3.one;
		yield return new WaitForSeconds(duration);
		Items[index].DOLocalMove(BasePositions, duration);
	}

	IEnumerator StartCenterAnim(float duration)
	{
		// For an even count such as 4, centerNum is 2, so pairs (2,1) then (3,0) start 0.15 of
		// duration apart, each punched in scale after that pause.
		if (ActiveCount % 2 == 0)
		{
			int centerNum = ActiveCount - ActiveCount / 2;
			for (int i = 0; i < centerNum; ++i)
			{
				Items[centerNum + i].DOLocalMove(VerticesPosition, duration);
				Items[centerNum - i - 1].DOLocalMove(VerticesPosition, duration);

				StartCoroutine(OpenEndAnim(centerNum + i, duration));
				StartCoroutine(OpenEndAnim(centerNum - i - 1, duration));

				yield return new WaitForSeconds(duration * 0.15f);

				Items[centerNum + i].DOPunchScale(StartPunchScaleSize, 0.3f);
				Items[centerNum - i - 1].DOPunchScale(StartPunchScaleSize, 0.3f);
			}
		}
		else
		{
			// For an odd count such as 5, centerNum is 2: the middle item 2 goes alone, then pairs
			// (3,1) and (4,0) follow.
			int centerNum = ActiveCount - ActiveCount / 2 - 1;
			bool isFirst = true;
			for (int i = 0; i <= centerNum; ++i)
			{
				if (isFirst)
				{
					isFirst = false;
					Items[centerNum].DOLocalMove(VerticesPosition, duration);
					StartCoroutine(OpenEndAnim(centerNum, duration));
					yield return new WaitForSeconds(duration * 0.15f);
					Items[centerNum].DOPunchScale(StartPunchScaleSize, 0.3f);
				}
				else
				{
					Items[centerNum + i].DOLocalMove(VerticesPosition, duration);
					Items[centerNum - i].DOLocalMove(VerticesPosition, duration);

					StartCoroutine(OpenEndAnim(centerNum + i, duration));
					StartCoroutine(OpenEndAnim(centerNum - i, duration));


					yield return new WaitForSeconds(duration * 0.15f);

					Items[centerNum + i].DOPunchScale(StartPunchScaleSize, 0.3f);
					Items[centerNum - i].DOPunchScale(StartPunchScaleSize, 0.3f);
				}
			}
		}
	}

	public IEnumerator EndCenterAnim(float duration)
	{
		// The parent's Image tween plays backwards alongside the items.
		transform.parent.Find("Image").GetComponent<DOTweenAnimation>().DOPlayBackwards();
		if (ActiveCount % 2 == 0)
		{
			int centerNum = ActiveCount - ActiveCount / 2;
			int lastNum = ActiveCount - 1;

			// Closing runs from the outside in: with 4 items, pairs (0,3) then (1,2) pop to the
			// overshoot point and drop to BasePositions after duration.
			for (int i = 0; i < centerNum; ++i)
			{
				// On the last pair the coroutine waits delay minus 0.1 seconds, where delay is
				// 2*duration + centerNum*0.15*duration; for duration 0.2 and centerNum 2 that is
				// 0.46, so it ends after 0.36 seconds, shortly before that pair's drop completes
				// at 0.4.
				if (i == centerNum - 1)
				{
					Items[i].DOPunchScale(EndPunchScaleSize, 0.2f);
					Items[lastNum - i].DOPunchScale(EndPunchScaleSize, 0.2f);

					Items[i].DOLocalMove(VerticesPosition, duration * 0.5f);
					Items[lastNum - i].DOLocalMove(VerticesPosition, duration * 0.5f);

					StartCoroutine(CloseEndAnim(i, duration));
					StartCoroutine(CloseEndAnim(lastNum - i, duration));

					//delay에 추가 >> 15% * centerNum duration * 0.15f
					delay = duration * 2f + centerNum * duration * 0.15f;

					//boost sections.
					yield return new WaitForSeconds(delay - 0.1f);
				}
				else
				{
					Items[i].DOPunchScale(EndPunchScaleSize, 0.2f);
					Items[lastNum - i].DOPunchScale(EndPunchScaleSize, 0.2f);

					Items[i].DOLocalMove(VerticesPosition, duration * 0.5f);
					Items[lastNum - i].DOLocalMove(VerticesPosition, duration * 0.5f);

					StartCoroutine(CloseEndAnim(i, duration));
					StartCoroutine(CloseEndAnim(lastNum - i, duration));

					yield return new WaitForSeconds(duration * 0.15f);
				}
			}
		}
		else
		{
			// For an odd count such as 5, centerNum 2 and lastNum 4 give pairs (0,4) and (1,3),
			// then the middle item 2 alone with the same final wait.
			int centerNum = ActiveCount - ActiveCount / 2 - 1;
			int lastNum = ActiveCount - 1;

			for (int i = 0; i <= centerNum; ++i)
			{
				if (i == centerNum)
				{
					Items[centerNum].DOPunchScale(EndPunchScaleSize, 0.2f);

					Items[centerNum].DOLocalMove(VerticesPosition, duration * 0.5f);

					StartCoroutine(CloseEndAnim(centerNum, duration));

					delay = duration * 2f + centerNum * duration * 0.15f;

					//boost sections.
					yield return new WaitForSeconds(delay - 0.1f);
				}
				else
				{
					Items[i].DOPunchScale(EndPunchScaleSize, 0.2f);
					Items[lastNum - i].DOPunchScale(EndPunchScaleSize, 0.2f);

					Items[i].DOLocalMove(VerticesPosition, duration * 0.5f);
					Items[lastNum - i].DOLocalMove(VerticesPosition, duration * 0.5f);

					StartCoroutine(CloseEndAnim(i, duration));
					StartCoroutine(CloseEndAnim(lastNum - i, duration));

					yield return new WaitForSeconds(duration * 0.15f);
				}
			}
		}
	}
}
