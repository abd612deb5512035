using UnityEngine;

/// <summary>
/// 미니맵: 지도 이미지를 움직여 플레이어 아이콘이 항상 가운데에 오게 한다.
/// </summary>
public class MapViewHUD : MapView
{
    public override void UpdatePlayerIcon(Vector3 position, float fRotationY)
    {
        base.UpdatePlayerIcon(position, fRotationY);
        ((RectTransform)transform).anchoredPosition = -ToMapPosition(position) * transform.localScale.x;
    }
}
