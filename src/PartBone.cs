using UnityEngine;

/// <summary>
/// 파츠 메시가 따를 본 배열. SwitchEquipment 가 이름으로 본을 찾는 대신 이 배열을 그대로 쓴다.
/// </summary>
public class PartBone : MonoBehaviour
{
    public Transform[] Bones;
}
