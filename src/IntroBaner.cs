/*
 * Runs the child Images of this object as a banner slideshow. Awake fills each child's Text from
 * the localization table. A start method then builds BanerList and shows a first banner, and
 * BanerAnim advances it every NextBanerTime seconds. NextBaner and PrevBaner step by hand and
 * restart the timer; they need a start method to have run first, since they use BanerList.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IntroBaner : MonoBehaviour
{
    private Image[] BanerList;
    private float time;
    public float NextBanerTime = 5f;
    private int currentBanerNumber = 0;

    private void Awake()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Child i reads key "A40_TXT_0" plus 7+i in two digits: child 0 uses "A40_TXT_007" and
            // child 3 uses "A40_TXT_010".
            transform.GetChild(i).Find("Text").GetComponent<Text>().text = Config.instance.Dic["A40_TXT_0" + (7 + i).ToString("D2")];
        }
    }

    public void DownloadLoadingStart()
    {
        BanerList = new Image[transform.childCount];
        for (int i = 0; i < BanerList.Length; i++)
        {
            BanerList[i] = transform.GetChild(i).GetComponent<Image>();
        }

        BanerList[currentBanerNumber].gameObject.SetActive(true);
        StartCoroutine(BanerAnim());
    }

    public void BasicLoadingUserStart()
    {
        BanerList = new Image[transform.childCount];
        for (int i = 0; i < BanerList.Length; i++)
        {
            BanerList[i] = transform.GetChild(i).GetComponent<Image>();
        }
        // Integer Random.Range excludes the upper bound, so the first banner is any index from 0
        // to childCount - 1.
        currentBanerNumber = Random.Range(0, transform.childCount);
        BanerList[currentBanerNumber].gameObject.SetActive(true);
        StartCoroutine(BanerAnim());
    }

	/// <summary>
	/// Each period hides the current banner one second later through CloseBaner and shows the next
	/// at once, wrapping from the last to 0. Two banners are therefore visible together for that
	/// second.
	/// </summary>
	private IEnumerator BanerAnim()
    {
        while (true)
        {
            time += Time.deltaTime;
            if (time > NextBanerTime)
            {
                time = 0;
                StartCoroutine(CloseBaner(currentBanerNumber));
                currentBanerNumber++;
                if (currentBanerNumber >= BanerList.Length)
                {
                    currentBanerNumber = 0;
                }
                BanerList[currentBanerNumber].gameObject.SetActive(true);
            }
            yield return null;
        }
    }

    /// <summary>
    /// The index is a parameter, so changes to the field during the one-second wait don't change
    /// which banner gets hidden.
    /// </summary>
    private IEnumerator CloseBaner(int currentBanerNumber)
    {
        yield return new WaitForSeconds(1);
        BanerList[currentBanerNumber].gameObject.SetActive(false);
    }

    public void NextBaner()
    {
        time = 0f;
        StartCoroutine(CloseBaner(currentBanerNumber));
        currentBanerNumber++;
        if (currentBanerNumber >= BanerList.Length)
        {
            currentBanerNumber = 0;
        }
        BanerList[currentBanerNumber].gameObject.SetActive(true);
    }

    public void PrevBaner()
    {
        time = 0f;
        StartCoroutine(CloseBaner(currentBanerNumber));
        // Steps back, wrapping from 0 to the last banner.
        currentBanerNumber--;
        if (currentBanerNumber < 0)
        {
            currentBanerNumber = BanerList.Length - 1;
        }
        BanerList[currentBanerNumber].gameObject.SetActive(true);
    }
}
