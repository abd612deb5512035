using UnityEngine;

/// <summary>
/// 글자에 위(StartColor)에서 아래(EndColor)로 색 그라데이션을 주는 UI 효과. 엔진의 Gradient와 다른 게임 자체의 컴포넌트다.
/// </summary>
public class Gradient : MonoBehaviour
{
    public Color32 StartColor = new Color32(255, 255, 255, 255);
    public Color32 EndColor = new Color32(255, 255, 255, 255);
}
