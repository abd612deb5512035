/*
 * Builds a battle settings popup from the selected character's values and reports each change
 * through two events. Awake loads the HP potion rate into a 0 to 100 slider and ten looting flags
 * into toggles named Toggle0 to Toggle9, and attaches the listeners only after that. Moving the
 * slider reports the whole percent. Any toggle change reports all ten flags in the fixed order of
 * the bLoots array, so a flag is identified by its position, not its name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 게임 설정 팝업: 자동 물약 사용 HP 비율과 자동 줍기 항목(장비 등급 1~5, 보석, 물약, 골드, 몬스터 정수, 기타).
/// 값이 바뀌면 이벤트로 GameUI 에 알려 서버에 저장한다.
/// </summary>
public class PopupGameSettingControl : MonoBehaviour
{
    public delegate void PotionAutoRateBattleSettingDelegate(int nPer);
    public event PotionAutoRateBattleSettingDelegate PotionAutoRateBattleSetting;

    public delegate void LootingBattleSettingDelegate(List<bool> list);
    public event LootingBattleSettingDelegate LootingBattleSetting;

    /// <summary>
    /// Must equal the length of bLoots and the number of Toggle children, because the loop indexes
    /// all three with the same i.
    /// </summary>
    private const int k_nLootCount = 10;

    private Slider m_sliderPotionRate;
    private Text m_textPotionRate;
    private Toggle[] m_toggleLoots = new Toggle[k_nLootCount];

    void Awake()
    {
        Transform trnfBg = transform.Find("PopupBackground");
        Character character = Config.instance.SelectedPlayCharacter;

        m_sliderPotionRate = trnfBg.Find("PotionRate/Slider").GetComponent<Slider>();
        m_textPotionRate = trnfBg.Find("PotionRate/TextValue").GetComponent<Text>();
        m_sliderPotionRate.minValue = 0;
        m_sliderPotionRate.maxValue = 100;
        m_sliderPotionRate.wholeNumbers = true;
        // The value and the text are set before AddListener, so this first assignment does not
        // raise PotionAutoRateBattleSetting.
        m_sliderPotionRate.value = character.HpPotionAutoRate;
        m_textPotionRate.text = character.HpPotionAutoRate + "%";
        m_sliderPotionRate.onValueChanged.AddListener(OnChangePotionRate);

        bool[] bLoots = new bool[]
        {
            character.IsLootGearGrade1, character.IsLootGearGrade2, character.IsLootGearGrade3, character.IsLootGearGrade4, character.IsLootGearGrade5,
            character.IsLootJewel, character.IsLootPotion, character.IsLootGold, character.IsLootMonsterEssense, character.IsLootEtc,
        };

        for (int i = 0; i < k_nLootCount; i++)
        {
            m_toggleLoots[i] = trnfBg.Find("Looting/Toggle" + i).GetComponent<Toggle>();
            m_toggleLoots[i].isOn = bLoots[i];
            m_toggleLoots[i].onValueChanged.AddListener(OnChangeLooting);
        }
    }

    private void OnChangePotionRate(float fValue)
    {
        int nPer = (int)fValue;
        m_textPotionRate.text = nPer + "%";
        if (PotionAutoRateBattleSetting != null)
            PotionAutoRateBattleSetting(nPer);
    }

    /// <summary>
    /// bOn is ignored because the current state of every toggle is collected instead, so a change
    /// to toggle 3 alone still sends a list of ten.
    /// </summary>
    private void OnChangeLooting(bool bOn)
    {
        List<bool> list = new List<bool>();
        for (int i = 0; i < k_nLootCount; i++)
            list.Add(m_toggleLoots[i].isOn);

        if (LootingBattleSetting != null)
            LootingBattleSetting(list);
    }
}
