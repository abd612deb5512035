using UnityEngine;

/// <summary>
/// 캐릭터 모니터에 띄운 영웅 모델: 캐릭터 번호와 무기 번호, 장비 교체 (SwitchEquipment).
/// </summary>
public class CharacterMonitorHeroObject : MonoBehaviour
{
    public int characterId;
    public int weaponId;

    private SwitchEquipment m_switchEquipment;

    public void Initialize(int nCharacterId)
    {
        characterId = nCharacterId;
        m_switchEquipment = GetComponent<SwitchEquipment>();
        m_switchEquipment.Init(nCharacterId);
    }

    public void ChangeEquipment(int nSlotId, int nGearId)
    {
        m_switchEquipment.ChangeEquipment(nSlotId, nGearId);
    }
}
