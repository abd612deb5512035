/*
 * Runs one of six scripted tutorials, chosen from the player's current main quest, as a list of
 * steps. StartTutorial builds the list, and NextStep then runs step actions, which raise events so
 * a listener opens popups or sends requests, until a step has to wait. A tap on the ButtonNext
 * child resumes a Tap wait through OnTap. The public Update* methods resume the other waits
 * through Received, one frame later. m_wait alone decides which of these may advance, and
 * TutorialCompleteEvent is raised once the list runs out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 퀘스트 튜토리얼: 메인 퀘스트가 메뉴를 여는 퀘스트 바로 다음일 때 GameUI 가 띄운다 (GameUI.CheckTutorial 과 같은 순서:
/// 0 비행/탈것 강화, 1 뽑기, 2 별자리, 3 장비 강화, 4 장비 합성, 5 거래소).
/// 단계마다 이벤트로 GameUI 에 팝업을 열고 요청을 보내게 하고, 터치나 서버 응답(Update*, 다음 프레임)을 기다려 다음 단계로 간다.
/// 마지막 단계 뒤 TutorialCompleteEvent.
/// </summary>
public class TutorialControl : MonoBehaviour
{
    public delegate void OpenCharacterPopupDelegate(int nDv);
    public delegate void CloseCharacterPopupDelegate();
    public delegate void EnchantMountDelegate(MountTier mount);
    public delegate void SelectConstellationDelegate();
    public delegate void AcquireConstellationDelegate(Constellation constellation, int nStep);
    public delegate void OpenGachaPopupDelegate(int nType);
    public delegate void CloseGachaPopupDelegate();
    public delegate void GachaTutorialScenarioDelegate(int nScenarioPhase);
    public delegate void OpenRefineryPopupDelegate();
    public delegate void CloseRefineryPopupDelegate();
    public delegate void ShortCutRefineryDelegate(int nCombinationIndex, string sAccountHeroGearId);
    public delegate void EnchantGearDelegate(string sAccountGearId, bool bOwnFirstUse, bool bIsProtection, int nAssistantItemId);
    public delegate void ComposeGearDelegate(string sMainGearId, string sSubGearId1, string sSubGearId2, bool bOwnFirstUse, int nAssistantItemId);
    public delegate void TutorialCompleteDelegate();
    public delegate void OpenExchangeShopDelegate();
    public delegate void ToastingDelegate(string sMsg, int nType, ToastPosition position);
    public delegate void PlaySoundDelegate(string sSnd);

    /// <summary>
    /// The step actions raise these so that a listener opens or closes popups and sends requests.
    /// </summary>
    public event OpenCharacterPopupDelegate OpenCharacterPopupEvent;
    public event CloseCharacterPopupDelegate CloseCharacterPopupEvent;
    public event EnchantMountDelegate EnchantMountEvent;
    public event SelectConstellationDelegate SelectConstellationEvent;
    public event AcquireConstellationDelegate AcquireConstellationEvent;
    public event OpenGachaPopupDelegate OpenGachaPopupEvent;
    public event CloseGachaPopupDelegate CloseGachaPopupEvent;
    public event GachaTutorialScenarioDelegate GachaTutorialScenarioEvent;
    public event OpenRefineryPopupDelegate OpenRefineryPopupEvent;
    public event CloseRefineryPopupDelegate CloseRefineryPopupEvent;
    public event ShortCutRefineryDelegate ShortCutRefineryEvent;
    public event EnchantGearDelegate EnchantGearEvent;
    public event ComposeGearDelegate ComposeGearEvent;
    public event TutorialCompleteDelegate TutorialCompleteEvent;
    public event OpenExchangeShopDelegate OpenExchangeShopEvent;
    public event ToastingDelegate ToastingEvent;
    public event PlaySoundDelegate PlaySound;

    /// <summary>
    /// This is what the current step waits for before the next one runs: None moves on at once, Tap
    /// waits for ButtonNext, and each other value waits for the matching Update* call.
    /// </summary>
    private enum Wait
    {
        None,
        Tap,
        EnchantMount,
        AcquireConstellation,
        PickProduct,
        Gacha,
        EnchantGear,
        ComposeGear,
    }

    /// <summary>
    /// A step's action runs when the step is entered, and its wait decides whether NextStep stops
    /// there.
    /// </summary>
    private class Step
    {
        public Action action;
        public Wait wait;

        public Step(Action stepAction, Wait stepWait)
        {
            action = stepAction;
            wait = stepWait;
        }
    }

    private List<Step> m_stepList = new List<Step>();
    /// <summary>
    /// This is the index of the step being run; it starts at -1 so that the pre-increment in
    /// NextStep begins at 0.
    /// </summary>
    private int m_nStep = -1;
    /// <summary>
    /// Only the value stored here lets OnTap or Received advance the tutorial.
    /// </summary>
    private Wait m_wait = Wait.None;
    private GameObject m_objButtonNext;

    /// <summary>
    /// 뽑기 결과가 특별(실버 이상 장비)한지. 카드 뒤집기 연출에 쓴다.
    /// </summary>
    public bool UniqueProduct { get; set; }

    /// <summary>
    /// Takes the ButtonNext child, clears the listeners added at runtime so that OnTap is attached
    /// only once, and hides the button until a Tap step shows it.
    /// </summary>
    void Awake()
    {
        m_objButtonNext = transform.Find("ButtonNext").gameObject;
        Button button = m_objButtonNext.GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(OnTap);
        m_objButtonNext.SetActive(false);
    }

    public void StartTutorial()
    {
        // Clearing the list and the index lets the tutorial be started again on the same object.
        m_stepList.Clear();
        m_nStep = -1;

        // An index of -1 matches no case, so the list stays empty and NextStep raises
        // TutorialCompleteEvent at once.
        switch (GetTutorialIndex())
        {
            case 0:
                AddMountSteps();
                break;
            case 1:
                AddGachaSteps();
                break;
            case 2:
                AddConstellationSteps();
                break;
            case 3:
                AddEnchantGearSteps();
                break;
            case 4:
                AddComposeGearSteps();
                break;
            case 5:
                Add(() => OpenExchangeShopEvent(), Wait.Tap);
                break;
        }

        NextStep();
    }

    private int GetTutorialIndex()
    {
        // The positions in this array are the switch cases of StartTutorial. Entries built from a
        // menu activation are that menu's required quest id plus one, and the other entries are
        // fixed ids.
        int[] nTutorialQuestIdArray = new int[]
        {
            GetMenuRequiredMainQuestId(32) + 1,
            72,
            GetMenuRequiredMainQuestId(34) + 1,
            GetMenuRequiredMainQuestId(6) + 1,
            160,
            GetMenuRequiredMainQuestId(7) + 1,
        };

        // Array.IndexOf returns the first match, so if two entries are equal the lower index wins;
        // when nothing matches it returns -1.
        return Array.IndexOf(nTutorialQuestIdArray, Config.instance.SelectedPlayCharacter.MainQuestId);
    }

    private int GetMenuRequiredMainQuestId(int nActivationNo)
    {
        MenuActivation menuActivation = Config.instance.MenuActivationList.Find(ma => ma.ActivationNo == nActivationNo);
        // A missing activation gives -1, which makes its array entry 0.
        return (menuActivation != null) ? menuActivation.RequiredMainQuestId : -1;
    }

    private void Add(Action action, Wait wait)
    {
        m_stepList.Add(new Step(action, wait));
    }

    private void AddMountSteps()
    {
        Add(() => OpenCharacterPopupEvent(5), Wait.Tap);
        Add(() => EnchantMountEvent(Config.instance.SelectedPlayCharacter.MountTier), Wait.EnchantMount);
        Add(() => CloseCharacterPopupEvent(), Wait.None);
    }

    private void AddConstellationSteps()
    {
        Add(() => OpenCharacterPopupEvent(6), Wait.None);
        Add(() => SelectConstellationEvent(), Wait.Tap);
        Add(() =>
        {
            // This step always uses the first constellation and its first step.
            Constellation constellation = Config.instance.ConstellationList[0];
            AcquireConstellationEvent(constellation, constellation.ConstellationStepList[0].Step);
        }, Wait.AcquireConstellation);
        Add(() => CloseCharacterPopupEvent(), Wait.None);
    }

    private void AddGachaSteps()
    {
        // Phases 0 to 6 go to the listener in order. Phases 3 and 4 run within a single NextStep
        // call, and phase 6 is followed at once by TutorialCompleteEvent.
        Add(() => OpenGachaPopupEvent(0), Wait.Tap);
        Add(() => GachaTutorialScenarioEvent(0), Wait.Tap);
        Add(() => GachaTutorialScenarioEvent(1), Wait.PickProduct);
        Add(() => GachaTutorialScenarioEvent(2), Wait.Tap);
        Add(() => GachaTutorialScenarioEvent(3), Wait.None);
        Add(() => GachaTutorialScenarioEvent(4), Wait.Tap);
        Add(() => GachaTutorialScenarioEvent(5), Wait.Gacha);
        Add(() => GachaTutorialScenarioEvent(6), Wait.None);
    }

    private void AddEnchantGearSteps()
    {
        // The gear id is read once here and captured by the step lambdas, so later equipment
        // changes do not alter it. It is empty when nothing is equipped.
        string sGearId = GetEquippedGearId();
        Add(() => OpenRefineryPopupEvent(), Wait.None);
        Add(() => ShortCutRefineryEvent((int)EnRefineryRoute.Enhancement, sGearId), Wait.Tap);
        Add(() => EnchantGearEvent(sGearId, false, false, 0), Wait.EnchantGear);
        Add(() => CloseRefineryPopupEvent(), Wait.None);
    }

    private void AddComposeGearSteps()
    {
        string sGearId = GetEquippedGearId();
        List<string> inventoryGearIdList = new List<string>();
        // Collects the first two inventory slots whose SlotItemType is 1, at most, as material ids
        // for the compose step.
        foreach (InventorySlot slot in Config.instance.SelectedPlayCharacter.InventoryList)
        {
            if (slot.SlotItemType == 1 && inventoryGearIdList.Count < 2)
                inventoryGearIdList.Add((slot.SlotItem as HeroGear).AccountHeroGearId);
        }

        Add(() => OpenRefineryPopupEvent(), Wait.None);
        Add(() => ShortCutRefineryEvent((int)EnRefineryRoute.Upgrade, sGearId), Wait.Tap);
        // With fewer than two such slots the compose step is left out, and the popup closes right
        // after the shortcut tap.
        if (inventoryGearIdList.Count == 2)
            Add(() => ComposeGearEvent(sGearId, inventoryGearIdList[0], inventoryGearIdList[1], false, 0), Wait.ComposeGear);
        Add(() => CloseRefineryPopupEvent(), Wait.None);
    }

    private string GetEquippedGearId()
    {
        List<EquippedHeroGear> equippedList = Config.instance.SelectedPlayCharacter.EquippedHeroGearList;
        // Only the first equipped entry is used; an empty list gives string.Empty.
        return (equippedList.Count > 0) ? equippedList[0].HeroGear.AccountHeroGearId : string.Empty;
    }

    private void NextStep()
    {
        // The button is hidden first so that it shows only while a Tap step is current.
        m_objButtonNext.SetActive(false);

        while (++m_nStep < m_stepList.Count)
        {
            Step step = m_stepList[m_nStep];
            // The wait is stored before the action runs, so it is already in place while the
            // action executes.
            m_wait = step.wait;
            step.action();

            // Steps with Wait.None chain within this loop, and the first step that waits ends the
            // call.
            if (m_wait != Wait.None)
            {
                m_objButtonNext.SetActive(m_wait == Wait.Tap);
                return;
            }
        }

        // This point is reached only after every step has run.
        m_wait = Wait.None;
        if (TutorialCompleteEvent != null)
            TutorialCompleteEvent();
    }

    private void OnTap()
    {
        // Taps outside a Tap step, such as during a server wait, do nothing.
        if (m_wait != Wait.Tap)
            return;

        if (PlaySound != null)
            PlaySound("BTN");
        NextStep();
    }

    // 응답을 알린 쪽(GameUI.Update*)이 제 처리를 마친 다음 프레임에 다음 단계로 간다.
    private void Received(Wait wait)
    {
        // A response for a different wait, or one that arrives when nothing is awaited, is
        // dropped.
        if (m_wait != wait)
            return;
        // Clearing m_wait now rather than next frame blocks taps and repeated calls in between.
        m_wait = Wait.None;
        StartCoroutine(NextStepNextFrame());
    }

    private IEnumerator NextStepNextFrame()
    {
        yield return null;
        NextStep();
    }

    /// <summary>
    /// Each Update* method resumes only the step that waits on its own Wait value.
    /// </summary>
    public void UpdateEnchantMount()
    {
        Received(Wait.EnchantMount);
    }

    public void UpdateAcquireConstellation()
    {
        Received(Wait.AcquireConstellation);
    }

    public void UpdatePickProduct()
    {
        Received(Wait.PickProduct);
    }

    public void UpdateGacha()
    {
        Received(Wait.Gacha);
    }

    public void UpdateEnchantGear()
    {
        Received(Wait.EnchantGear);
    }

    public void UpdateComposeGear()
    {
        Received(Wait.ComposeGear);
    }
}
