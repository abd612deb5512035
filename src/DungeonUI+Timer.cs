/*
 * Raises AbyssTowerChallengeEvent, which must have a subscriber, when the challenge button is
 * used.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public partial class DungeonUI : MonoBehaviour
{
    // 파괴의 탑 도전 버튼
    public void AbyssTowerChallenge()
    {
        AbyssTowerChallengeEvent();
    }
}
