using UnityEngine;

/// <summary>
/// 캐릭터 모니터에 띄운 몬스터 모델과 그 몬스터 데이터.
/// </summary>
public class CharacterMonitorMonsterObject : MonoBehaviour
{
    public Monster monsterData;
}
