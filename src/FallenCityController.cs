/*
 * Runs a fallen city party dungeon on the client: it sets up the run when the scene loads, sends
 * start, abandon and exit commands, and reacts to server results. The constructor registers the
 * fallen city handlers, records the run in the selected character's dungeon info, has the party
 * master send the start command and spawns the party. Play start spawns monsters and hides scene
 * objects. Clear and fail revive dead heroes and show the result. Monster removal reports hidden
 * boss and boss progress before the base removal runs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.PacketData;

public class FallenCityController : PartyDungeonController
{
    /// <summary>
    /// Cast from the constructor argument; construction throws if the view is not a FallenCityView.
    /// </summary>
    private FallenCityView _view;
    /// <summary>
    /// Set by each new controller during construction and readable through Inst.
    /// </summary>
    private static FallenCityController _instance;

    private FallenCity m_fallencity;

    /// <summary>
    /// Reset to 0 when play starts.
    /// </summary>
    int m_nBossState;


    /// <summary>
    /// Works through setup in steps, raising loading progress from 0.6 to 0.9 and log marks from 0
    /// to 100. SetPlayers is called last and ends the scene change once every member exists.
    /// </summary>
    public FallenCityController(View controlledView, byte subOperationCode = 1)
        : base(controlledView, subOperationCode)
    {
        _view = (FallenCityView)controlledView;
        _location = PlayerLocation.FallenCity;
        ResetInstanceController();
        _view.gameUI.SendLog("FallenCity", 0);
        _view.gameUI.SetLoadingProgressValue(0.6f);

        _instance = this;

        // The start command below is sent only after these handlers are in place.
        OperationHandlers.Add((short)ClientCommandName.FallenCityStart, new FallenCityStartHandler(this));
        OperationHandlers.Add((short)ClientCommandName.FallenCityAbandon, new FallenCityAbandonHandler(this));

        EventSubCodeHandlers.Add((short)EventSubCode.FallenCityPlayStart, new FallenCityPlayStartEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.FallenCityClear, new FallenCityClearEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.FallenCityFail, new FallenCityFailEventHandler(this));
        EventSubCodeHandlers.Add((short)EventSubCode.FallenCityExit, new FallenCityExitEventHandler(this));

        _view.gameUI.SendLog("FallenCity", 20);

        _view.gameUI.SetLoadingProgressValue(0.7f);

        // The party is found by the character's PartyInstanceId. If none matches, Find returns
        // null and reading MasterId throws.
        MasterId = Config.instance.FallenCity.DungeonPartyList.Find(match => match.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId).MasterId;

        _view.gameUI.SendLog("FallenCity", 40);

        _view.gameUI.SetLoadingProgressValue(0.8f);

        // Only the client whose hero is the party master sends the start command; other members
        // just build the scene.
        if (MasterId == PlayerId)
        {
            SendFallenCityStart();
        }

        m_fallencity = Config.instance.FallenCity;

        _view.gameUI.SendLog("FallenCity", 60);

        // Marks the selected character as inside the fallen city, with difficulty taken from its
        // Tradition, and turns off auto quest and automove for the run.
        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.FallenCity;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel = Config.instance.SelectedPlayCharacter.Tradition;
        Config.instance.SelectedPlayCharacter.AutoQuest = false;
        Config.instance.SelectedPlayCharacter.AutomoveContinentId = -1;

        _view.FollowBackCamera(false);

        _view.gameUI.SendLog("FallenCity", 80);

        _view.gameUI.SetLoadingProgressValue(0.9f);

        SetPlayers();
    }

    public static FallenCityController Inst
    {
        get { return _instance; }
        set { _instance = value; }
    }

    /// <summary>
    /// Adds hero data for each party member, then creates a player object for the local hero
    /// (accountHeroId equal to PlayerId) and a user object for everyone else. For example, three
    /// members where the second matches give one player object and two user objects.
    /// </summary>
    void SetPlayers()
    {
        DungeonParty party = m_fallencity.DungeonPartyList.Find(match => match.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);

        for (int i = 0; i < party.MemberList.Count; i++)
        {
            Debug.Log("SetPlayer :: " + party.MemberList.Count + " :: " + PlayerId + " :: " + party.MemberList[i].accountHeroId);
            AddHeroData(party.MemberList[i]);

            if (party.MemberList[i].accountHeroId == PlayerId)
            {
                CreatePlayerObject(party.MemberList[i]);
            }
            else
            {
                CreateUserObject(party.MemberList[i]);
            }
        }

        _view.gameUI.SendLog("FallenCity", 100);

        _view.gameUI.EndSceneChange();
    }

    /// <summary>
    /// Sends the start command with an empty body. The constructor calls it when this client's hero
    /// is the party master.
    /// </summary>
    public void SendFallenCityStart()
    {
        Debug.Log("Send Enter PartyDungeon :: " + OperationHandlers.Count);

        DateTime serverTime = Config.instance.GameConfig.ServerTime;
        serverTime.AddSeconds((double)(Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup));
        serverTime = serverTime.Date;

        ClientCommon.CommandBody.FallenCityStartCommandBody body = new ClientCommon.CommandBody.FallenCityStartCommandBody();

        SendGenericCommand(body, ClientCommandName.FallenCityStart, true, false);
    }

    /// <summary>
    /// Stops the local hero's auto play first, then sends an empty abandon command. Its reply
    /// reaches ReceiveFallenCityAbandonCommand through FallenCityAbandonHandler.
    /// </summary>
    public void SendFallenCityAbandon()
    {
        ClientCommon.CommandBody.FallenCityAbandonCommandBody body = new ClientCommon.CommandBody.FallenCityAbandonCommandBody();

        FindPlayer().GetComponent<PlayerControl>().StopAuto();

        SendGenericCommand(body, ClientCommandName.FallenCityAbandon, true, false);
    }

    public void SendFallenCityExit()
    {
        ClientCommon.CommandBody.FallenCityExitCommandBody body = new ClientCommon.CommandBody.FallenCityExitCommandBody();

        SendGenericCommand(body, ClientCommandName.FallenCityExit, true, false);
    }

    /// <summary>
    /// Applies the server's hero data and abandon result to the UI, then loads the scene for the
    /// returned continent: 0 loads "Town" and 5 loads "Region_05".
    /// </summary>
    public void ReceiveFallenCityAbandonCommand(ClientCommon.CommandBody.FallenCityAbandonResponseBody body)
    {
        _view.gameUI.UpdateAccountHero(body.myAccountHero);

        _view.gameUI.UpdateDungeonAbandon(body);
        string scene = body.continentId == 0 ? "Town" : "Region_" + body.continentId.ToString("0#");

        _view.gameUI.StartCoroutine("LoadScene", scene);
    }

    public void ReceiveFallenCityExitCommand(ClientCommon.CommandBody.FallenCityExitResponseBody body)
    {
        string scene = body.continentId == 0 ? "Town" : "Region_" + body.continentId.ToString("0#");

        _view.gameUI.StartCoroutine("LoadScene", scene);
    }

    /// <summary>
    /// Registers each fallen city monster's data in MonsterDataManager under its instance id before
    /// creating its object. It then hides the named scene objects, resets the boss state and starts
    /// the dungeon UI.
    /// </summary>
    public void ReceiveFallenCityPlayStart()
    {
        // 요기서 몬스터 생성                                   
        for( int i = 0; i < Config.instance.FallenCity.MonsterList.Count; ++i )
        {
            MonsterDataManager.Add(Config.instance.FallenCity.MonsterList[i].instanceId, new Mob((PDMonsterInstance)Config.instance.FallenCity.MonsterList[i]));
                                                                                                  
            CreateMonster(Config.instance.FallenCity.MonsterList[i]);                    
        }


        // fx
        UnityEngine.GameObject fx = GameObject.Find("tr_FX_heneycomb_01_wide");
        // GameObject.Find returns only active objects. Each named object must therefore be present
        // and active here, or SetActive is called on null and throws.
        fx.SetActive(false);

        fx = GameObject.Find("Noway_00");
        fx.SetActive(false);
        fx = GameObject.Find("Noway_01");
        fx.SetActive(false);
        fx = GameObject.Find("Noway_02");
        fx.SetActive(false);
        fx = GameObject.Find("Noway_03");
        fx.SetActive(false);

        fx = GameObject.Find("Noway_05");
        fx.SetActive(false);

        m_nBossState = 0;

        _view.gameUI.DungeonStart();
    }

    /// <summary>
    /// Revives every dead hero at its maximum HP and focuses the camera on the local hero. It then
    /// shows the clear result, closes the death popup, applies the hero data from the body and
    /// stops the local hero's auto play.
    /// </summary>
    public void ReceiveFallenCityClearEvent(ClientCommon.ServerEventBody.SEBFallenCityClearEventBody body)
    {
        //hero revive
        Dictionary<int, CPlayerObject>.Enumerator enumerator = HeroManager.GetEnumerator();
        while (enumerator.MoveNext())
        {
            CPlayerObject obj = enumerator.Current.Value;
            if (obj.Dead)
            {
                obj.ReviveHero(obj.AccountHeroData.MaxHp);
            }
        }
        _view.cameraControl.FocusAction(HeroManager[PlayerId].transform, 3.0f);

        _view.gameUI.DisplayDungeonClear(body, false);

        _view.gameUI.CloseDeadPopup();

        UpdateCharacter(body.accountHero, false);

        HeroManager[PlayerId].playerControl.StopAuto(false);
    }

    /// <summary>
    /// Revives dead heroes the same way as on clear, then shows the fail result, updates the hero
    /// and stops auto play. Unlike clear, it neither moves the camera nor closes the death popup.
    /// </summary>
    public void ReceiveFallenCityFailEvent(ClientCommon.ServerEventBody.SEBFallenCityFailEventBody body)
    {
        //hero revive
        Dictionary<int, CPlayerObject>.Enumerator enumerator = HeroManager.GetEnumerator();
        while (enumerator.MoveNext())
        {
            CPlayerObject obj = enumerator.Current.Value;
            if (obj.Dead)
            {
                obj.ReviveHero(obj.AccountHeroData.MaxHp);
            }
        }

        _view.gameUI.DisplayDungeonFail(body, false);

        UpdateCharacter(body.accountHero, false);

        HeroManager[PlayerId].playerControl.StopAuto(false);
    }

    public void ReceiveFallenCityExitEvent(ClientCommon.ServerEventBody.SEBFallenCityExitEventBody body)
    {
        string scene = body.continentId == 0 ? "Town" : "Region_" + body.continentId.ToString("0#");
    }

    /// <summary>
    /// Checks the killed monster's id against the two hidden bosses and the main boss in a fixed
    /// order, and the first match wins. A required monster of hidden boss 0 or 1 updates that
    /// index's kill display. Hidden boss 0 or 1 itself shows a toast and sets dungeon state 0x0008
    /// or 0x0010. The main boss sets 0x0001.
    /// </summary>
    public override void RemoveMonsterManger(int nKillerID, long lnInstanceId)
    {
        // The monster entry is read here and for its name below, all before the base call at the
        // end runs.
        int nMonsterID = MonsterManager[lnInstanceId].MobData.MonsterId;

        if (Config.instance.FallenCity.FallenCityHiddenBossMonsterList[0].RequiredMonsterId == nMonsterID )
        {
            _view.gameUI.UpdateKilledMonster(0);
        }
        else if (Config.instance.FallenCity.FallenCityHiddenBossMonsterList[1].RequiredMonsterId == nMonsterID)
        {
            _view.gameUI.UpdateKilledMonster(1);
        }
        else if (Config.instance.FallenCity.FallenCityHiddenBossMonsterList[0].MonsterId == nMonsterID )
        {
            DungeonParty party = Config.instance.FallenCity.DungeonPartyList.Find(match => match.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);

            // The killer is looked up among party members by accountHeroId. A killer outside the
            // party makes Find return null, and reading name then throws.
            string killerName = party.MemberList.Find(match => match.accountHeroId == nKillerID).name;
            string killedName = MonsterManager[lnInstanceId].MobData.Name;
            string strMessage = string.Format(Config.instance.Dic["A28_TXT_129"], killerName, killedName);
            _view.gameUI.DisplayToastMessage(strMessage, 0, ToastPosition.Center);
            _view.gameUI.UpdateDungeonState(0x0008);
        }
        else if (Config.instance.FallenCity.FallenCityHiddenBossMonsterList[1].MonsterId == nMonsterID)
        {
            DungeonParty party = Config.instance.FallenCity.DungeonPartyList.Find(match => match.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);

            string killerName = party.MemberList.Find(match => match.accountHeroId == nKillerID).name;
            string killedName = MonsterManager[lnInstanceId].MobData.Name;
            string strMessage = string.Format(Config.instance.Dic["A28_TXT_129"], killerName, killedName);
            _view.gameUI.DisplayToastMessage(strMessage, 0, ToastPosition.Center);
            _view.gameUI.UpdateDungeonState(0x0010);
        }
        else if (Config.instance.FallenCity.BossMonsterId == nMonsterID)
        {
            _view.gameUI.UpdateDungeonState(0x0001);
        }
        base.RemoveMonsterManger(nKillerID, lnInstanceId);
    }
}
