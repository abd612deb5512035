/*
 * Runs the client side of the mine scene. The constructor registers the mine's command and event
 * handlers, records the character's dungeon location and sends the enter command. The enter
 * response then spawns one crater for each mineral arrangement of that mine. A crater's first
 * child is shown only while it holds a mineral, and active craters are renamed with their instance
 * id and indexed in ActiveCraterObject so a tap in the view can become a mining request.
 * CraterCollectingDic tracks which hero is mining which mineral instance: start events fill it,
 * and complete, move, attack, cast and hit events clear it. The start and complete responses rely
 * on m_nArrangeId and m_lnDigMineral, which are saved when the start command is sent.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 고싼 광산 컨트롤러
/// </summary>
public class GouthanMineController : InGameController
{
    /// <summary>
    /// The view passed to the constructor, cast to the mine view; the cast throws if another view
    /// type is given.
    /// </summary>
    GouthanMineView _view;

    /// <summary>
    /// Set to the most recently constructed controller and exposed through Inst.
    /// </summary>
    private static GouthanMineController _instance;

    // 현재 고싼 광산 객체
    GouthanMine m_gouthanMine;

    // 현재 파고 들어간 광물
    long m_lnDigMineral = 0L;
    /// <summary>
    /// Arrangement id of the crater the local player last asked to mine, used by the start and
    /// complete responses to find that crater in CraterObject.
    /// </summary>
    int m_nArrangeId = 0;

    /// <summary>
    /// Active craters keyed by mineral instance id; Add throws if the same instance id is added
    /// twice without being removed.
    /// </summary>
    Dictionary<long, Transform> ActiveCraterObject = new Dictionary<long, Transform>();
    /// <summary>
    /// Every spawned crater keyed by arrangement id, filled once in ReceiveGouthanMineEnter and
    /// never removed.
    /// </summary>
    Dictionary<int, Transform> CraterObject = new Dictionary<int, Transform>();
    /// <summary>
    /// Maps an account hero id to the mineral instance that hero is mining.
    /// </summary>
    Dictionary<int, long> CraterCollectingDic = new Dictionary<int, long>();
    Dictionary<int, Vector3> MineralObjectDic = new Dictionary<int, Vector3>();
    /// <summary>
    /// 생성자
    /// </summary>
    /// <param name="controlledView"></param>
    /// <param name="subOperationCode"></param>
    public GouthanMineController(View controlledView, byte subOperationCode = 1)
        : base(controlledView, subOperationCode)
    {
        // Throws InvalidCastException if the controlled view is not a GouthanMineView.
        _view = (GouthanMineView)controlledView;
        _location = PlayerLocation.GouthanMine;
        _instance = this;

        // 오퍼레이션 핸들러와 이벤트 핸들러들을 등록한다.
        OperationHandlers.Add((short)ClientCommandName.GouthanMineEnter, new GouthanMineEnterHandler(this));
        OperationHandlers.Add((short)ClientCommandName.GouthanMineMiningStart, new GouthanMineMiningStartHandler(this));
        OperationHandlers.Add((short)ClientCommandName.GouthanMineMiningComplete, new GouthanMineMiningCompleteHandler(this));
        OperationHandlers.Add((short)ClientCommandName.GouthanMineExit, new GouthanMineExitHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.GouthanMineMineralAdd, new GouthanMineMineralAddEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.GouthanMineMiningComplete, new GouthanMineMiningCompleteEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.GouthanMineMiningStart, new GouthanMineMiningStartEventHandler(this));

        // Fixed dungeon id and difficulty of 1, with auto quest and auto move turned off while in
        // the mine.
        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.GouthanMine;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel = 1;
        Config.instance.SelectedPlayCharacter.AutoQuest = false;
        Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;

        // 입장시에는 카메라의 움직임을 제어한다.
        _view.FollowBackCamera(false);

        // Kept for looking up mineral mining durations in ReceiveGouthanMineMiningStart.
        m_gouthanMine = Config.instance.GouthanMine;

        // 광산 진입 요청
        SendGenericCommand(new GouthanMineEnterCommandBody(), ClientCommandName.GouthanMineEnter);
    }

    /// <summary>
    /// 컨트롤러의 인스턴스
    /// </summary>
    public static GouthanMineController Inst
    {
        get { return _instance; }
        set { _instance = value; }
    }

    /// <summary>
    /// 광물 채취 시작 요청
    /// </summary>
    /// <param name="lnInstanceId"></param>
    public void SendGouthanMineMiningStart(int nArrangeId, long lnInstanceId)
    {
        GouthanMineMiningStartCommandBody body = new GouthanMineMiningStartCommandBody();
        body.mineralInstanceId = lnInstanceId;
        // Both ids are stored before sending because the start and complete responses carry no
        // mineral data and read them back from these fields.
        m_lnDigMineral = lnInstanceId;
        m_nArrangeId = nArrangeId;

        foreach (var item in HeroManager)
        {
            Debug.Log("HaerManager : " + item.Key);
        }
        SendGenericCommand(body, ClientCommandName.GouthanMineMiningStart);
    }

    /// <summary>
    /// 광물 채취 완료 요청
    /// </summary>
    /// <param name="lnInstanceId"></param>
    public void SendGouthanMineMiningComplete(long lnInstanceId)
    {
        GouthanMineMiningCompleteCommandBody body = new GouthanMineMiningCompleteCommandBody();
        body.mineralInstanceId = lnInstanceId;
        SendGenericCommand(body, ClientCommandName.GouthanMineMiningComplete);
    }
    /// <summary>
    /// 광산 퇴장 요청
    /// </summary>
    public void SendGouthanMineExit()
    {
        GouthanMineExitCommandBody body = new GouthanMineExitCommandBody();
        // Automatic play is stopped before the exit request goes out.
        FindPlayer().GetComponent<PlayerControl>().StopAuto(false);
        SendGenericCommand(body, ClientCommandName.GouthanMineExit);
    }

    /// <summary>
    /// 고싼 광산 진입 처리
    /// </summary>
    public void ReceiveGouthanMineEnter(GouthanMineEnterResponseBody response)
    {
        // 나의 캐릭터를 생성한다.
        ReceiveEnterPlayer(response.myAccountHero, response.accountHeroes, null, null);

        // Every crater of this mine is spawned first with its mineral hidden; only instances
        // listed in the response are shown afterwards.
        PDGouthanMineMineralInstance[] mineralInsts = response.mineralInsts;
        List<GouthanMineMineralArrange> list = Config.instance.GouthanMine.GouthanMineMineralArrangeList;
        for (int n = 0; n < list.Count; n++)
        {
            // The arrangement list spans all mines, so entries for other mine ids are skipped.
            if (list[n].MineId != response.mineId)
                continue;

            // The prefab is chosen by mineral id, padded to four digits; mineral id 7 loads
            // "MapObject/Crater_0007".
            Transform crater = Resources.Load<Transform>("MapObject/Crater_" + list[n].MineralId.ToString("D4"));

            Vector3 craterPos = new Vector3(list[n].XPosition, list[n].YPosition, list[n].ZPosition);
            Vector3 craterRor = new Vector3(list[n].XRotation, list[n].YRotation, list[n].ZRotation);

            crater = Object.Instantiate<Transform>(crater, craterPos, Quaternion.Euler(craterRor));
            // The object is named by arrangement id instead, so arrangement 12 becomes
            // "Crater_0012".
            crater.name = "Crater_" + list[n].ArrangeId.ToString("D4");

            // Add throws if the arrangement list holds the same arrangement id twice for this
            // mine.
            CraterObject.Add(list[n].ArrangeId, crater);
            crater.GetChild(0).gameObject.SetActive(false);
        }

        // Cleared before refilling because the loop below uses Add.
        ActiveCraterObject.Clear();
        for (int n = 0; n < response.mineralInsts.Length; n++)
        {
            // The instance id is appended to the name, as in "Crater_0012_345", which the view
            // splits on '_' to read arrangement 12 and instance 345 when the crater is tapped.
            CraterObject[response.mineralInsts[n].arrangeId].name = "Crater_" + response.mineralInsts[n].arrangeId.ToString("D4") + "_" + response.mineralInsts[n].instanceId;
            CraterObject[response.mineralInsts[n].arrangeId].GetChild(0).gameObject.SetActive(true);
            ActiveCraterObject.Add(response.mineralInsts[n].instanceId, CraterObject[response.mineralInsts[n].arrangeId]);
        }

        for (int i = 0; i < response.accountHeroes.Length; i++)
        {
            // A positive instance id means the hero was already mining when we entered, so the
            // smoke effect is restored for them.
            if (response.accountHeroes[i].gouthanMineMiningMineralInstId > 0)
            {
                CraterCollectingDic.Add(response.accountHeroes[i].accountHeroId, response.accountHeroes[i].gouthanMineMiningMineralInstId);
                if (HeroManager.ContainsKey(response.accountHeroes[i].accountHeroId))
                    HeroManager[response.accountHeroes[i].accountHeroId].UserStartCollectSmoke();
            }
        }
    }

    /// <summary>
    /// 광물 채취 시작 처리
    /// </summary>
	public void ReceiveGouthanMineMiningStart()
    {
        //연기 피어 오르기 시작
        HeroManager[PlayerId].playerControl.StartSmokeCollect();

        // Reads the arrangement id back from the crater's name; for "Crater_0012_345" the second
        // part gives 12.
        int nArrangeId = int.Parse(CraterObject[m_nArrangeId].name.Split('_')[1]);
        // Find returns null when nothing matches, so an arrangement or mineral missing from the
        // config throws here.
        int nMineralId = Config.instance.GouthanMine.GouthanMineMineralArrangeList.Find(ma => ma.ArrangeId == nArrangeId).MineralId;
        GouthanMineMineral mineral = m_gouthanMine.GouthanMineMineralList.Find(a => a.MineralId == nMineralId);

        // One extra unit is added to the bar length; a mining duration of 5 runs the progress
        // coroutine for about 6 seconds.
        _view.StartMiningProgress(mineral.MiningDuration + 1);
    }

    /// <summary>
    /// 광물 채취 완료 처리
    /// </summary>
    /// <param name="body"></param>
    public void ReceiveGouthanMineMiningComplete(GouthanMineMiningCompleteResponseBody body)
    {
        Character character = Config.instance.SelectedPlayCharacter;
        // The mined gold, diamonds and magic powder are added to the local totals before the
        // toasts below show them.
        character.MagicPowder += body.minedMagicPowder;
		character.OwnGold += body.minedOwnGold;
		Config.instance.SelectedPlayCharacter.OwnDia += body.minedOwnDia;
        FindPlayer().playerControl.CompleteSmokeCollect();
        // Each reward type gets its own toast, shown only when its amount is positive.
        if (body.minedOwnGold > 0)
        {
            _view.gameUI.DisplayToastMessage("<color=#FFD52C> " + string.Format(Config.instance.Dic["A10_TXT_144"], Config.instance.Dic["A26_NAME_002"], body.minedOwnGold.ToString()) + " </color>", 1, ToastPosition.Top);
        }
        if (body.minedOwnDia > 0)
        {
            _view.gameUI.DisplayToastMessage("<color=#10D5FF> " + string.Format(Config.instance.Dic["A10_TXT_144"], Config.instance.Dic["A26_NAME_005"], body.minedOwnDia.ToString()) + " </color>", 1, ToastPosition.Top);
        }
        if (body.minedMagicPowder > 0)
        {
            _view.gameUI.DisplayToastMessage("<color=#FC29FF> " + string.Format(Config.instance.Dic["A10_TXT_144"], Config.instance.Dic["A26_NAME_007"], body.minedMagicPowder.ToString()) + " </color>", 1, ToastPosition.Top);
        }

        // Other heroes recorded as mining the same instance that we just finished are flagged as
        // no longer collecting.
        if (CraterCollectingDic.ContainsValue(m_lnDigMineral))
        {
            foreach (var item in CraterCollectingDic)
            {
                if (m_lnDigMineral == item.Value && HeroManager.ContainsKey(item.Key))
                    HeroManager[item.Key].IsCollecting = false;
            }
        }
        // Hides the mineral of the crater we mined; the crater stays in ActiveCraterObject.
        CraterObject[m_nArrangeId].GetChild(0).gameObject.SetActive(false);
        _view.ClearMiningProgress();

        // When the server time and the response fall on different days, the remaining count is
        // first reset to the daily limit; with a limit of 10 it becomes 10 and then 9 after the
        // decrement.
        if (Config.instance.GameConfig.GetCurrentServerTime().Date != body.date.Date)
        {
            Config.instance.GameConfig.GouthanMineMiningCount = Config.instance.GouthanMine.MiningCount;
        }
        Config.instance.GameConfig.GouthanMineMiningCount--;
        _view.UpdateMiningCount();

        // HP and experience are overwritten with the server's values rather than adjusted.
        character.Hp = body.hp;
        character.HpBar = body.hp;
        character.Experience = body.exp;
        _view.gameUI.NoticeAcquirableAchieve();
        _view.gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_021"], body.minedExp), 4, ToastPosition.Center);
        _view.gameUI.SetExperience();

        // Level-up handling runs only when the server's level differs from the local one.
        if (character.Level != body.level)
        {
            this.CharacterLevelUp(body.level, body.statPoint, body.statStamina, body.statStrength, body.statAgility, body.statIntelligence);
        }
    }


    /// <summary>
    /// 타 유저 광물 채집 시작 이벤트 처리
    /// </summary>
    /// <param name="body"></param>
	public void ReceiveGouthanMineMiningStartEvent(SEBGouthanMineMiningStartEventBody body)
    {
        Debug.Log("타유저 광물 채집 시작 : " + body.accountHeroId + " :: " + body.mineralInstanceId);
        // Any earlier entry is removed first because Dictionary.Add throws on a duplicate hero id.
        if (CraterCollectingDic.ContainsKey(body.accountHeroId))
        {
            CraterCollectingDic.Remove(body.accountHeroId);
        }
        CraterCollectingDic.Add(body.accountHeroId, body.mineralInstanceId);
        // The other hero is turned toward the crater and shown mining only when both the hero and
        // the crater are known locally; the mapping is recorded either way.
        if (HeroManager.ContainsKey(body.accountHeroId) && ActiveCraterObject.ContainsKey(body.mineralInstanceId))
        {
            // 채집자들이 크레이터를 바라볼수 있도록 설정
            HeroManager[body.accountHeroId].transform.LookAt(ActiveCraterObject[body.mineralInstanceId].transform.position);
            HeroManager[body.accountHeroId].UserStartCollectSmoke();
        }
    }
    /// <summary>
    /// 타 유저 광물 채집 완료 이벤트 처리
    /// </summary>
    /// <param name="body"></param>
	public void ReceiveGouthanMineMiningCompleteEvent(SEBGouthanMineMiningCompleteEventBody body)
    {
        // Heroes that were never recorded as mining are ignored.
        if (!CraterCollectingDic.ContainsKey(body.accountHeroId))
            return;

        // If the other hero finished the mineral we are mining, our own mining effect is stopped
        // and a notice is shown.
        if (CraterCollectingDic[body.accountHeroId] == m_lnDigMineral)
        {
            FindPlayer().playerControl.StopCollectingSmoke();
            _view.gameUI.DisplayToastMessage(Config.instance.Dic["A28_TXT_141"], 0, ToastPosition.Center);
        }
        // Cleanup happens only when the hero is loaded and the mineral is still active; otherwise
        // the entries in both dictionaries are kept.
        if (HeroManager.ContainsKey(body.accountHeroId))
        {
            if (!ActiveCraterObject.ContainsKey(CraterCollectingDic[body.accountHeroId]))
                return;

            Transform active = ActiveCraterObject[CraterCollectingDic[body.accountHeroId]];
            active.GetChild(0).gameObject.SetActive(false);
            HeroManager[body.accountHeroId].UserCompleteCollectSmoke();

            // Removed in this order because the instance id is read from CraterCollectingDic
            // before that entry is deleted.
            ActiveCraterObject.Remove(CraterCollectingDic[body.accountHeroId]);
            CraterCollectingDic.Remove(body.accountHeroId);
        }
    }
    /// <summary>
    /// 광물 추가 이벤트 처리
    /// </summary>
    /// <param name="body"></param>
	public void ReceiveGouthanMineMineralAddEvent(SEBGouthanMineMineralAddEventBody body)
    {
        // Newly spawned minerals are shown and renamed with their instance id in the same way as
        // in the enter response, so they become tappable.
        for (int n = 0; n < body.mineralInsts.Length; n++)
        {
            CraterObject[body.mineralInsts[n].arrangeId].name = "Crater_" + body.mineralInsts[n].arrangeId.ToString("D4") + "_" + body.mineralInsts[n].instanceId;
            CraterObject[body.mineralInsts[n].arrangeId].GetChild(0).gameObject.SetActive(true);
            ActiveCraterObject.Add(body.mineralInsts[n].instanceId, CraterObject[body.mineralInsts[n].arrangeId]);
        }
    }

    /// <summary>
    /// Moving ends any mining by that hero; the smoke is stopped only when the hero is flagged as
    /// collecting.
    /// </summary>
    public override void ReceiveMoveHeroEvent(int characterAccountId, Vector3 position)
    {
        base.ReceiveMoveHeroEvent(characterAccountId, position);
        if (CraterCollectingDic.ContainsKey(characterAccountId))
        {
            CraterCollectingDic.Remove(characterAccountId);
        }
        if (HeroManager.ContainsKey(characterAccountId))
        {
            if (HeroManager[characterAccountId].IsCollecting)
                HeroManager[characterAccountId].UserStopCollectSmoke();
        }
    }

    /// <summary>
    /// Starting an attack drops the hero's mining entry and stops the smoke before the base handles
    /// the attack.
    /// </summary>
    public override void ReceiveHeroBeginAttackEvent(int characterAccountId, int nAttackNo, float fRotationY)
    {
        if (CraterCollectingDic.ContainsKey(characterAccountId))
        {
            CraterCollectingDic.Remove(characterAccountId);
        }
        if (HeroManager.ContainsKey(characterAccountId))
        {
            HeroManager[characterAccountId].UserStopCollectSmoke();
        }
        base.ReceiveHeroBeginAttackEvent(characterAccountId, nAttackNo, fRotationY);
    }

    /// <summary>
    /// Starting a cast ends the hero's mining in the same way, before the base handles it.
    /// </summary>
    public override void ReceiveHeroBeginCastEvent(SEBHeroBeginCastEventBody body)
    {
        if (CraterCollectingDic.ContainsKey(body.accountHeroId))
        {
            CraterCollectingDic.Remove(body.accountHeroId);
        }
        if (HeroManager.ContainsKey(body.accountHeroId))
        {
            HeroManager[body.accountHeroId].UserStopCollectSmoke();
        }
        base.ReceiveHeroBeginCastEvent(body);
    }

    /// <summary>
    /// Being hit ends the hero's mining in the same way, before the base handles the hit.
    /// </summary>
    public override void ReceiveHeroHitEvent(SEBHeroHitEventBody body)
    {
        if (CraterCollectingDic.ContainsKey(body.accountHeroId))
        {
            CraterCollectingDic.Remove(body.accountHeroId);
        }
        if (HeroManager.ContainsKey(body.accountHeroId))
        {
            HeroManager[body.accountHeroId].UserStopCollectSmoke();
        }
        base.ReceiveHeroHitEvent(body);
    }

    /// <summary>
    /// The local hero is shown in the mine without weapon or shield.
    /// </summary>
    public override void CreatePlayerObject(PDAccountHero myAccountHero)
    {
        base.CreatePlayerObject(myAccountHero);

        var player = HeroManager[myAccountHero.accountHeroId];
        player.GetComponent<SwitchEquipment>().SetVisibleWeapon(false);
        player.GetComponent<SwitchEquipment>().SetVisibleShield(false);
    }

    public override bool CreateUserObject(PDAccountHero hero)
    {
        base.CreateUserObject(hero);
        // When the hero is still loading asynchronously, hiding the equipment is deferred to
        // CreateCollector and false is returned.
        if(!heroManager.ContainsKey(hero.accountHeroId) && DicAccountAsyn.ContainsKey(hero.accountHeroId))
        {
            _view.StartCoroutine(CreateCollector(hero.accountHeroId));
            return false;
        }
        var player = HeroManager[hero.accountHeroId];
        player.GetComponent<SwitchEquipment>().SetVisibleWeapon(false);
        player.GetComponent<SwitchEquipment>().SetVisibleShield(false);

        return true;
    }

    public override void CreateUser(AccountHero accountHero)
    {

        base.CreateUser(accountHero);
        Debug.Log("Gouthan Mine꺼 사용한다.");
    }

    /// <summary>
    /// After the base applies the change, weapon and shield are hidden again on the player returned
    /// by FindPlayer.
    /// </summary>
    public override void ReceiveEquipGearEvent(int nHeroAccountId, int nSlotNo, int nGearId, int nEnchantLevel, float fMoveSpeed)
    {
        base.ReceiveEquipGearEvent(nHeroAccountId, nSlotNo, nGearId, nEnchantLevel, fMoveSpeed);

        FindPlayer().GetComponent<SwitchEquipment>().SetVisibleWeapon(false);
        FindPlayer().GetComponent<SwitchEquipment>().SetVisibleShield(false);
    }

    /// <summary>
    /// Same as for equipping: weapon and shield are hidden again after the base removes the gear.
    /// </summary>
    public override void ReceiveUnEquipGearEvent(int nHeroAccountId, int nSlotNo, float fMoveSpeed)
    {
        base.ReceiveUnEquipGearEvent(nHeroAccountId, nSlotNo, fMoveSpeed);

        FindPlayer().GetComponent<SwitchEquipment>().SetVisibleWeapon(false);
        FindPlayer().GetComponent<SwitchEquipment>().SetVisibleShield(false);
    }

    /// <summary>
    /// 광산 퇴장 처리
    /// </summary>
    /// <param name="continentId"></param>
    /// <param name="hp"></param>
    public void HandleGouthanMineExit(int continentId, int hp)
    {
        _view.gameUI.UpdateAssignSet(false);

        Config.instance.SelectedPlayCharacter.Hp = hp;
        Config.instance.SelectedPlayCharacter.HpBar = hp;
        string sceneName = null;
        // Continent 0 loads "Town"; other ids are padded to two digits, so 3 loads "Region_03" and
        // 12 loads "Region_12".
        if (continentId == 0)
            sceneName = "Town";
        else
            sceneName = "Region_" + continentId.ToString("0#");
        string backPointName = continentId == 0 ? "Town" : "Region";
        _view.gameUI.StartCoroutine("LoadScene", sceneName);

    }
    /// <summary>
    /// Throws KeyNotFoundException if the id has no entry.
    /// </summary>
    public Vector3 GetMineralPosition(int nId)
    {
        return MineralObjectDic[nId];
    }

    /// <summary>
    /// Waits until the hero's entry leaves DicAccountAsyn and then hides its weapon and shield; it
    /// runs on the view, so ClearMiningProgress's StopAllCoroutines would also stop it.
    /// </summary>
    System.Collections.IEnumerator CreateCollector(int accountHeroId)
    {
        yield return new WaitUntil(() => !DicAccountAsyn.ContainsKey(accountHeroId));
        var player = HeroManager[accountHeroId];
        player.GetComponent<SwitchEquipment>().SetVisibleWeapon(false);
        player.GetComponent<SwitchEquipment>().SetVisibleShield(false);
    }
}
