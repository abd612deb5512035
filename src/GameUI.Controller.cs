/*
 * Relays requests and replies between the UI view (`_view`) and the game server for guild
 * dungeons, the three party dungeons, account withdrawal, login, publisher commands, field bosses
 * and event rewards. Send methods fill a command body and pass it to `SendGenericCommand`. The
 * matching Response methods update shared client state in `Config.instance` and then call the
 * view. Two fields carry state from a send to its reply: `_requiredBattlePower`, written by every
 * create request, and `m_nSkyDungeonId`, written by the sky dungeon requests and cleared by their
 * replies. Login runs as a chain: an optional publisher health check, then `AccountHeroInfo`, then
 * `SendLogin`.
 */
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public partial class GameUIController
{
    #region 길드 획득 던전

    /// <summary>
    /// 길드 획득 던전 리스트 요청
    /// </summary>
    public void SendGuildDungeonList()
    {
        ClientCommon.CommandBody.GuildDungeonListCommandBody body = new ClientCommon.CommandBody.GuildDungeonListCommandBody();
        // The body carries no fields, so the command name alone selects the request. Every
        // `SendGenericCommand` call in this file passes reliable true and encrypt false. The reply
        // is handled in `ResponseGuildDungeonList`.
        SendGenericCommand(body, ClientCommandName.GuildDungeonList, true, false);
    }
    /// <summary>
    /// 길드 획득 던전 리스트 응답
    /// </summary>
    public void ResponseGuildDungeonList(ClientCommon.CommandBody.GuildDungeonListResponseBody body, int returnCode)
    {
        // The return code is not checked here, so the view receives failure codes as well as
        // successes and has to branch on them itself.
        _view.UpdateGuildDungeonList(body, returnCode);
    }

    /// <summary>
    /// 길드 획득 던전 정보 요청
    /// </summary>
    public void SendGuildDungeonInfo(int dungeonId)
    {
        ClientCommon.CommandBody.GuildDungeonInfoCommandBody body = new ClientCommon.CommandBody.GuildDungeonInfoCommandBody();
        body.dungeonId = dungeonId;
        // The reply comes back through `ResponseGuildDungeonInfo`, which forwards it to the view
        // without any local state change.
        SendGenericCommand(body, ClientCommandName.GuildDungeonInfo, true, false);
    }
    /// <summary>
    /// 길드 획득 던전 정보 응답
    /// </summary>
    public void ResponseGuildDungeonInfo(ClientCommon.CommandBody.GuildDungeonInfoResponseBody body, int returnCode)
    {
        _view.UpdateGuildDungeonInfo(body, returnCode);
    }

    /// <summary>
    /// 길드 획득 던전 입장
    /// </summary>
    public void SendGuildDungeonEnter(int dungeonId)
    {
        // No server command is sent for guild dungeon entry. The static dungeon entry is looked up
        // by id in the configured list, and its scene name decides what gets loaded.
        GuildDungeon info = Config.instance.GuildDungeonList.Find(match => match.DungeonId == dungeonId);
        string sceneName = info.SceneName;

        // `StartCoroutine` with a string starts the view's coroutine method named `LoadScene` and
        // passes the scene name as its single argument.
        _view.StartCoroutine("LoadScene", sceneName);
    }

    #endregion

    #region 추락한 도시 던전과 관련

    /// <summary>
    /// 추락한 도시 생성
    /// </summary>
    public void SendFallenCityCreate(bool autoStart, int requiredBattlePower)
    {
        ClientCommon.CommandBody.FallenCityCreateCommandBody body = new ClientCommon.CommandBody.FallenCityCreateCommandBody();
        // `ResponseFallenCityCreate` reads this stored value, not the reply body, when it builds
        // the local party entry. The secret chamber and sky dungeon create requests write the same
        // field, so only the value from the latest create request is kept.
        _requiredBattlePower = requiredBattlePower;

        body.autoStart = autoStart;
        body.requiredBattlePower = requiredBattlePower;

        // The reply arrives in `ResponseFallenCityCreate`. Local party state changes only there,
        // and only on success.
        SendGenericCommand(body, ClientCommandName.FallenCityCreate, true, false);
    }

	/// <summary>
	/// OnEvent와 호환성을 위한 메소드
	/// </summary>
    public void SendGenericEvent(Body body, ClientEventName Name, bool bReliable = true, bool bEncrypt = false)
    {
		// The parameter table holds the event name as a short sub-code and the body serialized to
		// its raw form, both keyed by the project's `ParameterCode` values.
		Dictionary<byte, object> param = new Dictionary<byte, object>()
		{
			{ (byte)ParameterCode.EventSubCode, (short)Name},
			{ (byte)ParameterCode.EventBody, Body.SerializeRaw(body)}
		};

		// Every client event uses the single `ClientEvent` operation code. The specific event is
		// told apart only by the sub-code in the parameters.
		OperationRequest request = new OperationRequest()
		{
			OperationCode = (byte)OperationCode.ClientEvent,
			Parameters = param,
		};

		// Sending goes through the shared `PhotonEngine` instance, passing on the caller's
		// reliability and encryption flags unchanged.
		PhotonEngine.Instance.SendOp(request, bReliable, 1, bEncrypt);
	}

    /// <summary>
    /// 추락한 도시 생성 응답
    /// </summary>
    public void ResponseFallenCityCreate(ClientCommon.CommandBody.FallenCityCreateResponseBody body, int returnCode)
    {
        // On any non-success code, neither the party list nor the character is changed and the
        // view is not told.
        if (returnCode != (int)ReturnCode.Success)
            return;

        // 캐릭터 정보 갱신
        Config.instance.SelectedPlayCharacter.PartyDungeonAdvertiseTime = body.lastAdvertisementTime;
        // The character is marked as inside a party dungeon. The party instance id stored two
        // lines below is what `ResponseFallenCityEnter` later uses to find the party.
        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.PartyDungeon;
        // `DungeonId` is set to 1 in every party dungeon create and enter response in this file,
        // whichever dungeon kind it is.
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId = body.instanceId;

        // 파티 정보 갱신
        Config.instance.FallenCity.DungeonPartyList.Add(new DungeonParty(body.instanceId, body.myAccountHero.accountHeroId, body.myAccountHero.name, _requiredBattlePower, 1));
        // The party entry added above has the creator as master and a member count of 1. This line
        // finds that entry again by instance id so the creator's hero can go into its member list.
        Config.instance.FallenCity.DungeonPartyList.Find(match => match.InstanceId == body.instanceId).MemberList.Add(body.myAccountHero);

        // The view is notified only after the character and party state are up to date, so it
        // reads the new values.
        _view.UpdateFallenCityCreate(body, returnCode);
	}

    /// <summary>
    /// 추락한 도시 입장
    /// </summary>
    public void SendFallenCityEnter(long instanceId)
    {
        ClientCommon.CommandBody.FallenCityEnterCommandBody body = new ClientCommon.CommandBody.FallenCityEnterCommandBody();
        body.instanceId = instanceId;
        SendGenericCommand(body, ClientCommandName.FallenCityEnter, true, false);
    }

    /// <summary>
    /// 추락한 도시 입장 응답
    /// </summary>
    public void ResponseFallenCityEnter(ClientCommon.CommandBody.FallenCityEnterResponseBody body, int returnCode)
    {
        // Four codes end the handler with nothing changed. The first of them is a `ReminderType`
        // value cast to int and compared with the return code. Any other code, success or not,
        // continues as long as a body was delivered.
        switch (returnCode)
        {
            case (int)ReminderType.PartyhDungeonLeavedBtnNo:
                return;
            case (int)ReturnCode.NotFoundPartyMaster:
                return;
            case (int)ReturnCode.PartyDungeonAlreadyStarted:
                return;
            case (int)ReturnCode.PartyDungeonIsFull:
                return;
            default:
                if (body == null)
                    return;
                break;
        }

        // 캐릭터 정보 갱신
        DungeonParty party = Config.instance.FallenCity.DungeonPartyList.Find(match => match.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
        // The party found above is matched on the instance id already stored on the character, not
        // on an id from this reply. That means `PartyInstanceId` must name the joined party before
        // this reply arrives.
        Config.instance.SelectedPlayCharacter.PartyDungeonAdvertiseTime = body.lastAdvertisementTime;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.PartyDungeon;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
        // The ready flag is reset to false on every enter, so a player who joins or rejoins starts
        // out not ready.
        Config.instance.SelectedPlayCharacter.SetPartyDungeonReady(false);

        // The member list is rebuilt from the server's snapshot: first the other members from
        // `body.members`, then the local hero appended last. For example, a `members` array of two
        // heroes gives a list of three, with this player third.
        party.MemberList.Clear();
        for (int i = 0; i < body.members.Length; i++)
            party.MemberList.Add(body.members[i]);

        party.MemberList.Add(body.myAccountHero);

        // The master id comes from the reply. It replaces whatever master the entry held when it
        // was built from a list or create reply.
        party.SetMasterId(body.masterId);

        // The view update runs after the rebuilt member list is in place.
        _view.UpdateFallenCityEnter(body, returnCode);
    }

    /// <summary>
    /// 추락한 도시 나가기
    /// </summary>
    public void SendFallenCityExit()
    {
        ClientCommon.CommandBody.FallenCityExitCommandBody body = new ClientCommon.CommandBody.FallenCityExitCommandBody();
        SendGenericCommand(body, ClientCommandName.FallenCityExit, true, false);
    }

    /// <summary>
    /// 추락한 도시 나가기 응답
    /// </summary>
    public void ResponseFallenCityExit(ClientCommon.CommandBody.FallenCityExitResponseBody body, int returnCode)
    {
        // Only the reminder value and `NotFoundParty` stop the handler. Every other code,
        // including other failures, clears the party id and ready flag and notifies the view.
        switch (returnCode)
        {
            case (int)ReminderType.PartyhDungeonLeavedBtnNo:
                return;
            case (int)ReturnCode.NotFoundParty:
                return;
            default:
                break;
        }

        // Only the party id and ready flag are cleared. The `Location` and `DungeonId` set during
        // create or enter are left as they were.
        Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId = 0;
        Config.instance.SelectedPlayCharacter.SetPartyDungeonReady(false);
        _view.UpdateFallenCityExit(body, returnCode);
    }

    /// <summary>
    /// 추락한 도시 파티 리스트 요청
    /// </summary>
    public void SendFallenCityList()
    {
        // The list request is skipped whenever `CheckPartyDungeonEnterCommandSended` returns true,
        // and the list reply is guarded by the same check.
        if (CheckPartyDungeonEnterCommandSended())
            return;

        ClientCommon.CommandBody.FallenCityListCommandBody body = new ClientCommon.CommandBody.FallenCityListCommandBody();
        SendGenericCommand(body, ClientCommandName.FallenCityList, true, false);
    }

    /// <summary>
    /// 추락한 도시 파티 리스트 응답
    /// </summary>
    public void ResponseFallenCityList(ClientCommon.CommandBody.FallenCityListResponseBody body, int returnCode)
    {
        if (returnCode != (int)ReturnCode.Success)
            return;

        // 입장 명령이 발생했다면 리스트 정보를 처리하지 않습니다.
        if (CheckPartyDungeonEnterCommandSended())
            return;
        // Clearing and then refilling replaces every cached fallen city party, including one added
        // locally by a create reply, with the server's list.
        Debug.Log("Create Party Dungeon Menber");
        // 파티 정보 갱신
        Config.instance.FallenCity.DungeonPartyList.Clear();

        // Each list item becomes a party holding only its master id, master name, required battle
        // power and member count. `MemberMaxCount` comes from the fallen city config, not from the
        // server.
        for (int i = 0; i < body.items.Length; ++i)
        {
            PDPartyDungeonListItem x = body.items[i];
            Config.instance.FallenCity.DungeonPartyList.Add(new DungeonParty(x.instanceId, x.masterId, x.masterName, x.requiredBattlePower, x.memberCount) { MemberMaxCount = Config.instance.FallenCity.MaxMemberCount });
        }

		// After the list is refreshed, forced-join mode is switched on in the view. The secret
		// chamber list reply makes no such call.
		_view.UpdateFallenCityList(body, returnCode);

		_view.SetForcedJoinPartyDungeon(true);
    }

    #endregion

    #region 비밀의 방 던전과 관련

    /// <summary>
    /// 비밀의 방 생성
    /// </summary>
    public void SendSecretChamberCreate(bool autoStart, int requiredBattlePower)
    {
        ClientCommon.CommandBody.SecretChamberCreateCommandBody body = new ClientCommon.CommandBody.SecretChamberCreateCommandBody();
        // This writes the same `_requiredBattlePower` field as the fallen city create request, so
        // only the latest create request's value survives until its reply.
        _requiredBattlePower = requiredBattlePower;

        body.autoStart = autoStart;
        body.requiredBattlePower = requiredBattlePower;


        // The reply arrives in `ResponseSecretChamberCreate`, which updates the secret chamber
        // list, not the fallen city list.
        SendGenericCommand(body, ClientCommandName.SecretChamberCreate, true, false);
    }

    /// <summary>
    /// 비밀의 방 생성 응답
    /// </summary>
    public void ResponseSecretChamberCreate(ClientCommon.CommandBody.SecretChamberCreateResponseBody body, int returnCode)
    {
        // As with fallen city creation, any non-success code leaves all state unchanged and the
        // view is not told.
        if (returnCode != (int)ReturnCode.Success)
            return;

        // 캐릭터 정보 갱신
        Config.instance.SelectedPlayCharacter.PartyDungeonAdvertiseTime = body.lastAdvertisementTime;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.PartyDungeon;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
        // The stored instance id is what `ResponseSecretChamberEnter` later uses to look up this
        // party in the secret chamber list.
        Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId = body.instanceId;

        // 파티 정보 갱신
        Config.instance.SecretChamber.DungeonPartyList.Add(new DungeonParty(body.instanceId, body.myAccountHero.accountHeroId, body.myAccountHero.name, _requiredBattlePower, 1));
        // The new party starts with a member count of 1 and the creator as master. It is then
        // found again by instance id so the creator's hero can be added as its only member.
        Config.instance.SecretChamber.DungeonPartyList.Find(match => match.InstanceId == body.instanceId).MemberList.Add(body.myAccountHero);
        
        _view.UpdateSecretChamberCreate(body, returnCode);
    }

    /// <summary>
    /// 비밀의 방 입장
    /// </summary>
    public void SendSecretChamberEnter(long instanceId)
    {
        ClientCommon.CommandBody.SecretChamberEnterCommandBody body = new ClientCommon.CommandBody.SecretChamberEnterCommandBody();
        body.instanceId = instanceId;
        // The reply arrives in `ResponseSecretChamberEnter`, which rebuilds the member list of the
        // party matching the character's stored instance id.
        SendGenericCommand(body, ClientCommandName.SecretChamberEnter, true, false);
    }

    /// <summary>
    /// 비밀의 방 입장 응답
    /// </summary>
    public void ResponseSecretChamberEnter(ClientCommon.CommandBody.SecretChamberEnterResponseBody body, int returnCode)
    {
        // The early-return codes match the fallen city enter handler: three `ReturnCode` values
        // plus one `ReminderType` value compared as an int. Any other code continues if a body
        // arrived.
        switch (returnCode)
        {
            case (int)ReminderType.PartyhDungeonLeavedBtnNo:
                return;
            case (int)ReturnCode.NotFoundPartyMaster:
                return;
            case (int)ReturnCode.PartyDungeonAlreadyStarted:
                return;
            case (int)ReturnCode.PartyDungeonIsFull:
                return;
            default:
                if (body == null)
                    return;
                break;
        }
        // 캐릭터 정보 갱신
        Config.instance.SelectedPlayCharacter.PartyDungeonAdvertiseTime = body.lastAdvertisementTime;
        // The party is matched on the character's existing `PartyInstanceId`, so that id has to be
        // set before this reply is processed.
        DungeonParty party = Config.instance.SecretChamber.DungeonPartyList.Find(match => match.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);
        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.PartyDungeon;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
        Config.instance.SelectedPlayCharacter.SetPartyDungeonReady(false);

        // The member list becomes the server's other members followed by the local hero, and the
        // master id then comes from the reply.
        party.MemberList.Clear();
        for (int i = 0; i < body.members.Length; i++)
            party.MemberList.Add(body.members[i]);

        party.MemberList.Add(body.myAccountHero);

        party.SetMasterId(body.masterId);

        _view.UpdateSecretChamberEnter(body, returnCode);

    }

    /// <summary>
    /// 비밀의 방 나가기
    /// </summary>
    public void SendSecretChamberExit()
    {
        ClientCommon.CommandBody.SecretChamberExitCommandBody body = new ClientCommon.CommandBody.SecretChamberExitCommandBody();
        SendGenericCommand(body, ClientCommandName.SecretChamberExit, true, false);
    }

    /// <summary>
    /// 비밀의 방 나가기 응답
    /// </summary>
    public void ResponseSecretChamberExit(ClientCommon.CommandBody.SecretChamberExitResponseBody body, int returnCode)
    {
        // Apart from the reminder value and `NotFoundParty`, every code clears the party id and
        // ready flag before the view is notified.
        switch (returnCode)
        {
            case (int)ReminderType.PartyhDungeonLeavedBtnNo:
                return;
            case (int)ReturnCode.NotFoundParty:
                return;
            default:
                break;
        }

        Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId = 0;
        Config.instance.SelectedPlayCharacter.SetPartyDungeonReady(false);
        _view.UpdateSecretChamberExit(body, returnCode);
    }

    /// <summary>
    /// 비밀의 방 파티 리스트 요청
    /// </summary>
    public void SendSecretChamberList()
    {
        // As in the fallen city path, no list request goes out while
        // `CheckPartyDungeonEnterCommandSended` reports true.
        if (CheckPartyDungeonEnterCommandSended())
            return;

        ClientCommon.CommandBody.SecretChamberListCommandBody body = new ClientCommon.CommandBody.SecretChamberListCommandBody();
        SendGenericCommand(body, ClientCommandName.SecretChamberList, true, false);
    }

    /// <summary>
    /// 비밀의 방 파티 리스트 응답
    /// </summary>
    public void ResponseSecretChamberList(ClientCommon.CommandBody.SecretChamberListResponseBody body, int returnCode)
    {
        // A non-success code or a pending enter leaves the cached secret chamber list as it was.
        if (returnCode != (int)ReturnCode.Success)
            return;

        // 입장 명령이 발생했다면 리스트 정보를 처리하지 않습니다.
        if (CheckPartyDungeonEnterCommandSended())
            return;

        // 파티 정보 갱신
        Config.instance.SecretChamber.DungeonPartyList.Clear();

        // The whole list is replaced by the server's items. Each party's `MemberMaxCount` comes
        // from the secret chamber config.
        for (int i = 0; i < body.items.Length; ++i)
        {
            PDPartyDungeonListItem x = body.items[i];
            Config.instance.SecretChamber.DungeonPartyList.Add(new DungeonParty(x.instanceId, x.masterId, x.masterName, x.requiredBattlePower, x.memberCount) { MemberMaxCount = Config.instance.SecretChamber.MaxMemberCount });
        }

        _view.UpdateSecretChamberList(body, returnCode);
    }

    #endregion

    #region 성역 던전과 관련

    /// <summary>
    /// 성역 던전 추천 리스트 요청
    /// </summary>
    public void SendSkyDungeonList(int nDungeonId)
    {
        // `m_nSkyDungeonId` is not written if the enter check returns early, so a stored id from
        // an earlier request stays in place.
        if (CheckPartyDungeonEnterCommandSended())
            return;

        // The sky dungeon replies take no dungeon id parameter. They look up the dungeon through
        // `m_nSkyDungeonId` and reset it to 0 once handled.
        m_nSkyDungeonId = nDungeonId;
        var body = new ClientCommon.CommandBody.SkyDungeonListCommandBody();
        body.dungeonId = nDungeonId;
        SendGenericCommand(body, ClientCommandName.SkyDungeonList, true, false);
    }

    /// <summary>
    /// 성역 던전 입장 요청
    /// </summary>
    public void SendSkyDungeonEnter(long instanceId, int nDungeonId)
    {
        // The dungeon id is stored only for the reply handler; the enter body itself carries just
        // the party instance id.
        m_nSkyDungeonId = nDungeonId;
        var body = new ClientCommon.CommandBody.SkyDungeonEnterCommandBody();
        body.instanceId = instanceId;
        SendGenericCommand(body, ClientCommandName.SkyDungeonEnter, true, false);
    }

    /// <summary>
    /// 성역 던전 생성 요청
    /// </summary>
    public void SendSkyDungeonCreate(bool autoStart, int requiredBattlePower, int nDungeonId)
    {
        m_nSkyDungeonId = nDungeonId;
        var body = new ClientCommon.CommandBody.SkyDungeonCreateCommandBody();
        // Shared with the other create requests. `ResponseSkyDungeonCreate` reads it to give the
        // new party its required battle power.
        _requiredBattlePower = requiredBattlePower;

        body.autoStart = autoStart;
        body.requiredBattlePower = requiredBattlePower;
        // Unlike the fallen city and secret chamber creates, the sky dungeon create body also
        // names the dungeon.
        body.dungeonId = nDungeonId;

        SendGenericCommand(body, ClientCommandName.SkyDungeonCreate, true, false);
    }

    /// <summary>
    /// 성역 던전 파티 나가기
    /// </summary>
    public void SendSkyDungeonExit()
    {
        var body = new ClientCommon.CommandBody.SkyDungeonExitCommandBody();
        // The reply clears the party id and ready flag without touching `m_nSkyDungeonId`.
        SendGenericCommand(body, ClientCommandName.SkyDungeonExit, true, false);
    }

    /// <summary>
    /// 성역 던전 추천 리스트 응답
    /// </summary>
    public void ResponseSkyDungeonList(ClientCommon.CommandBody.SkyDungeonListResponseBody body)
    {
        // No return code is passed in, so the reply is processed unless an enter is pending. An
        // early return here also leaves `m_nSkyDungeonId` set.
        if (CheckPartyDungeonEnterCommandSended())
            return;

        var dungeonInfo = Config.instance.SkyDungeonList.Find(id => id.DungeonId == m_nSkyDungeonId);
        // If no configured sky dungeon matches the stored id, the reply is dropped and
        // `m_nSkyDungeonId` is not reset.
        if (dungeonInfo == null) return;

        // 파티 정보 갱신
        dungeonInfo.DungeonPartyList.Clear();

        for (int i = 0; i < body.items.Length; ++i)
        {
            var x = body.items[i];
            // Each party takes its maximum member count from the matched sky dungeon's config.
            dungeonInfo.DungeonPartyList.Add(new DungeonParty(x.instanceId, x.masterId, x.masterName, x.requiredBattlePower, x.memberCount) { MemberMaxCount = dungeonInfo.MaxMemberCount });
        }
        _view.UpdateSkyDungeonList(dungeonInfo);
        // The id is cleared after the view update, so the next sky request has to set it again.
        m_nSkyDungeonId = 0;
    }

    /// <summary>
    /// 성역 던전 입장 응답
    /// </summary>
    public void ResponseSkyDungeonEnter(ClientCommon.CommandBody.SkyDungeonEnterResponseBody body)
    {
        // Both lookups depend on earlier state: the dungeon id stored by `SendSkyDungeonEnter`,
        // and the party instance id already on the character.
        var dungeonInfo = Config.instance.SkyDungeonList.Find(id => id.DungeonId == m_nSkyDungeonId);
        DungeonParty party = dungeonInfo.DungeonPartyList.Find(match => match.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId);

        // 캐릭터 정보 갱신
        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.PartyDungeon;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
        Config.instance.SelectedPlayCharacter.SetPartyDungeonReady(false);

        // 파티 정보 갱신
        party.MemberList.Clear();

        // As in the other enter replies, the list becomes the server's other members with the
        // local hero added last. For example, three members in the body give a list of four.
        for (int i = 0; i < body.members.Length; i++)
            party.MemberList.Add(body.members[i]);

        party.MemberList.Add(body.myAccountHero);
        party.SetMasterId(body.masterId);

        _view.UpdateSkyDungeonEnter(body);
        // Clearing the id afterwards means a later reply with no preceding sky request finds no
        // dungeon unless one is configured with id 0.
        m_nSkyDungeonId = 0;
    }

    /// <summary>
    /// 성역 던전 생성 응답
    /// </summary>
    public void ResponseSkyDungeonCreate(ClientCommon.CommandBody.SkyDungeonCreateResponseBody body)
    {
        // The dungeon comes from the id stored by `SendSkyDungeonCreate`, and the required battle
        // power from `_requiredBattlePower`.
        var dungeonInfo = Config.instance.SkyDungeonList.Find(id => id.DungeonId == m_nSkyDungeonId);

        // 캐릭터 정보 갱신
        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.PartyDungeon;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
        // The character records the new instance id, which a later `ResponseSkyDungeonEnter` uses
        // to find this party.
        Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId = body.instanceId;

        // 파티 정보 갱신
        dungeonInfo.DungeonPartyList.Add(new DungeonParty(body.instanceId, body.myAccountHero.accountHeroId, body.myAccountHero.name, _requiredBattlePower, 1));
        // The creator is the new party's only member and its master, with a member count of 1.
        dungeonInfo.DungeonPartyList.Find(match => match.InstanceId == body.instanceId).MemberList.Add(body.myAccountHero);

        _view.UpdateSkyDungeonCreate(body);
        m_nSkyDungeonId = 0;
    }

    /// <summary>
    /// 성역 던전 나가기 응답
    /// </summary>
    public void ResponseSkyDungeonExit(ClientCommon.CommandBody.SkyDungeonExitResponseBody body)
    {
        // Only the party id and ready flag are reset; the dungeon location fields stay as they
        // were.
        Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId = 0;
        Config.instance.SelectedPlayCharacter.SetPartyDungeonReady(false);
        _view.UpdateSkyDungeonExit(body);
    }

    /// <summary>
    /// 성역 던전 시작
    /// </summary>
    public void UpdateSkyDungeonStart(SEBSkyDungeonStartEventBody body)
    {
        // The event body is not read; the view only needs the signal that the dungeon started.
        _view.UpdateSkyDungeonStart();
    }
    #endregion

	#region 영구 탈퇴 관련

	/// <summary>
	/// 탈퇴
	/// </summary>
	public void SendUserWithdrawalCheck()
	{
		ClientCommon.CommandBody.UserWithdrawalCheckCommandBody body =
			new ClientCommon.CommandBody.UserWithdrawalCheckCommandBody();

		// A successful check reply goes straight into `SendUserWithdraw`, so the withdrawal has
		// two steps without further user input.
		SendGenericCommand(body, ClientCommandName.UserWithdrawalCheck, true, false);
	}

	/// <summary>
	/// 탈퇴
	/// </summary>
	public void ResponseUserWithdrawalCheck(int nRet)
	{
		// `Success` chains into the withdraw command, and `UserWithdrawalCheck` shows a centered
		// toast. Any other code does nothing at all.
		if (nRet == (int)ReturnCode.Success)
		{
			SendUserWithdraw();
		}
		else if (nRet == (int)ReturnCode.UserWithdrawalCheck)
		{   // 계정 삭제 불가 상태
			// The message text is looked up by key in the localized dictionary
			// `Config.instance.Dic`.
			_view.DisplayToastMessage(Config.instance.Dic["A18_TXT_055"], (int)ToastType.Normal, ToastPosition.Center);
		}
	}

	/// <summary>
	/// 탈퇴
	/// </summary>
	public void SendUserWithdraw()
	{
		ClientCommon.CommandBody.UserWithdrawCommandBody body =
			new ClientCommon.CommandBody.UserWithdrawCommandBody();

		// This is reached from both a successful withdrawal check reply and a successful publisher
		// unregister callback.
		SendGenericCommand(body, ClientCommandName.UserWithdraw, true, false);
	}

	/// <summary>
	/// 탈퇴
	/// </summary>
	public void ResponseUserWithdraw()
	{
		// The stored credentials for normal and guest logins are removed, together with the
		// first-login flag, so none of these saved values remain for the next login.
		PlayerPrefs.DeleteKey("UserCredentialId");
		PlayerPrefs.DeleteKey("UserCredentialSecret");
		PlayerPrefs.DeleteKey("GuestUserCredentialId");
		PlayerPrefs.DeleteKey("GuestUserCredentialSecret");
		PlayerPrefs.DeleteKey("FirstLogin");

		// 로그인 화면으로 이동
		_view.GotoLogin();
	}

	#endregion
	#region 만능도구상자 (펫 수집힘이, 코스튬 수집힘이)관련

	/// <summary>
	/// 펫 수집함이 활성화 요청 응답
	/// </summary>
	public void ResponsePetCollectionActivate(ClientCommon.CommandBody.PetCollectionActivateResponseBody petCollectionActivateResponseBody)
	{
		// Inventory slots are updated from the changed-slot list before the view refreshes, so the
		// view sees the new contents.
		UpdateInventorySlots(petCollectionActivateResponseBody.changedInventorySlots);
		_view.ResponsePetCollectionActivate();
	}

	/// <summary>
	/// 코스튬 수집힘이 적용 요청 응답
	/// </summary>
	public void ResponseCostumeCollectionApply(ClientCommon.CommandBody.CostumeCollectionApplyResponseBody costumeCollectionApplyResponseBody)
	{
		// As with pet collection, the slot changes are applied first and the view is notified
		// after.
		UpdateInventorySlots(costumeCollectionApplyResponseBody.changedInventorySlots);
		_view.ResponseCostumeCollectionApply();
	}

	/// <summary>
	/// 코스튬 수집힘이 교체 요청 응답
	/// </summary>
	public void ResponseCostumeCollectionShuffle(ClientCommon.CommandBody.CostumeCollectionShuffleResponseBody costumeCollectionShuffleResponseBody)
	{
		UpdateInventorySlots(costumeCollectionShuffleResponseBody.changedInventorySlots);
		// The shuffle reply also passes the resulting costume collection id to the view.
		_view.ResponseCostumeCollectionShuffle(costumeCollectionShuffleResponseBody.costumeCollectionId);
	}

	#endregion

	#region 로그인 관련

	/// <summary>
	/// 서버 선택 동작(서버상태체크)
	/// </summary>
	public void HealthCheckServer()
	{
        // Outside the Calraro service mode, the publisher health check is skipped and
        // `AccountHeroInfo` runs at once.
        if (Config.instance.ServiceMode != EnServiceMode.Calraro)
        {
            AccountHeroInfo();
            return;
        }

		Debug.Log("HealthCheckServer");

		var na = new HealthCheckServerNACommand();
		na.serverId = Config.instance.SelectedServerId;
		// The outcome is handled in `OnHealthCheckServerNACommand_Finished`, which continues the
		// login chain or returns to the login screen.
		na.Finished += OnHealthCheckServerNACommand_Finished;
		na.Run();

	}

	/// <summary>
	/// 서버상태체크(콜백)
	/// </summary>
	void OnHealthCheckServerNACommand_Finished(object sender, EventArgs e)
	{
		Debug.Log("HealthCheckServerNA");

		// A failed request returns silently and leaves the player where they are. Only a received
		// response that reports not OK sends the player to login.
		HealthCheckServerNACommand na = (HealthCheckServerNACommand)sender;

		//// 응답 실패
		if (!na.isOK)
			return;

		//// 결과 체크
		var response = (HealthCheckServerNAResponse)na.response;

		if (!response.isOK)
		{
			_view.GotoLogin();
			return;
		}

		//// 로그인 수행
		AccountHeroInfo();
	}

	/// <summary>
	/// AccountHeroInfo
	/// </summary>
	public void AccountHeroInfo()
	{
		// This game-server command fetches the selected character. On success its callback
		// replaces the character and calls `SendLogin`.
		AccountHeroInfoGSCommand command = new AccountHeroInfoGSCommand();

		command.Finished += AccountHeroInfoGSCommand_Finished;

		// 명령에 필요한 파라메터 세팅
		command.GameAccessToken = Config.instance.AccessToken;
		// The request needs both the stored access token and the selected character's account id,
		// so both must be set before this call.
		command.CharacterAccountId = Config.instance.SelectedPlayCharacter.CharacterAccountId;

		command.Run();
	}

	/// <summary>
	/// 명령 응답 콜백(로그인)
	/// </summary>
	void AccountHeroInfoGSCommand_Finished(object sender, EventArgs e)
	{
		AccountHeroInfoGSCommand command = (AccountHeroInfoGSCommand)sender;

		// The transport-level result is checked against `ServerErrorCode`. The game result in the
		// response is checked separately against `ReturnCode`.
		if (command.result != (int)ServerErrorCode.SUCCESS)
		{
			Util.LogError(command.Trace());
			return;
		}

		AccountHeroInfoGSResponse response = (AccountHeroInfoGSResponse)command.response;

        if (response.result == (int)ReturnCode.Success)
        {
            // The selected character is replaced with the server's copy before login, and
            // `ResponseLoginUIHandler` later reads its `CharacterAccountId`.
            Config.instance.SelectedPlayCharacter = response.Character;
            SendLogin();
        }
        else if (response.result == (int)ReturnCode.CalraroUserMismatch)
        {   // 퍼블리셔 사용자 정보 불일치
            // The mismatch branch and the general failure branch show the same alert and both go
            // to login when confirmed; only the general branch logs the code.
            _view.Alert(Config.instance.Dic["A01_TXT_072"], Config.instance.Dic["A04_BTN_016"], _view.GotoLogin);
        }
        else
        {
            Debug.Log("AccountHeroInfoGSCommand_Finished : " + response.result + " :: " + response.errorMessage);
            // 로그인 화면으로 이동.
            _view.Alert(Config.instance.Dic["A01_TXT_072"], Config.instance.Dic["A04_BTN_016"], _view.GotoLogin);
        }
    }

    /// <summary>
    /// 로그인
    /// </summary>
    public void SendLogin()
    {
        ClientCommon.CommandBody.LoginCommandBody body = new ClientCommon.CommandBody.LoginCommandBody();
        body.accessToken = Config.instance.AccessToken;
        // Only the access token is sent; the character was already chosen by the `AccountHeroInfo`
        // step.
        SendGenericCommand(body, ClientCommandName.Login, true, false);
    }

    /// <summary>
    /// 로그인 이후 처리 함수(캐릭터 최신화 적용)
    /// </summary>
    public void ResponseLoginUIHandler()
    {
        // 현재 캐릭터에 대한 정보 요청
        ClientCommon.CommandBody.ChangeHeroCommandBody changeHeroCommand = new ClientCommon.CommandBody.ChangeHeroCommandBody();
        // The `ChangeHero` command targets the character that is already selected, asking the
        // server for its current state.
        changeHeroCommand.targetAccountHeroId = Config.instance.SelectedPlayCharacter.CharacterAccountId;

        // Both timers start from the same `realtimeSinceStartup` value, a clock unaffected by time
        // scale, recorded before `ChangeHero` is sent.
        Config.instance.SelectedPlayCharacter.RealtimeSinceStartup = Time.realtimeSinceStartup;
        Config.instance.SelectedPlayCharacter.WarehouseRealtimeSinceStartup = Time.realtimeSinceStartup;
        SendGenericCommand(changeHeroCommand, ClientCommandName.ChangeHero, true, false);
    }
    #endregion

    #region 내 케릭터 정보 요청

    /// <summary>
    /// 내 캐릭터 정보 요청
    /// </summary>
    public void SendMyAccountHeroInfo()
    {
        ClientCommon.CommandBody.MyAccountHeroInfoCommandBody body = new ClientCommon.CommandBody.MyAccountHeroInfoCommandBody();
        // The request names the selected character's account id, so a character has to be selected
        // first.
        body.accountHeroId = Config.instance.SelectedPlayCharacter.CharacterAccountId;
        SendGenericCommand(body, ClientCommandName.MyAccountHeroInfo, true, false);
    }
    #endregion

    #region 퍼블리셔 하위 항목 Command

    /// <summary>
    /// 이벤트 Command 호출
    /// </summary>
    public void OpenEvent()
    {
        Debug.Log("OpenEventSample");

        // Each publisher command below follows the same pattern: create it, subscribe `Finished`,
        // set any inputs, then `Run`. The callback casts `sender` back to the command type.
        var na = new OpenEventNACommand();
        na.Finished += OnOpenEventNACommand_Finished;
        na.Run();
    }

    /// <summary>
    /// OnOpenEventNACommand_Finished
    /// </summary>
    void OnOpenEventNACommand_Finished(object sender, EventArgs e)
    {
        Debug.Log("OpenEventNA");

        OpenEventNACommand na = (OpenEventNACommand)sender;

        //// 응답 실패
        if (!na.isOK)
            return;

        //// 결과 체크
        var response = (OpenEventNAResponse)na.response;

        // A failed request and a not-OK response both end the handler, and a success does nothing
        // further either.
        if (!response.isOK)
            return;
    }

    /// <summary>
    /// 도움말 Command 호출
    /// </summary>
    public void OpenHelp()
    {
        Debug.Log("OpenHelpSample");

        var na = new OpenHelpNACommand();
        na.Finished += OnOpenHelpNACommand_Finished;
        na.Run();
    }

    /// <summary>
    /// OnOpenHelpNACommand_Finished
    /// </summary>
    void OnOpenHelpNACommand_Finished(object sender, EventArgs e)
    {
        Debug.Log("OpenHelpNA");

        var na = (OpenHelpNACommand)sender;

        //// 응답 실패
        if (!na.isOK)
            return;

        //// 결과 체크
        var response = (OpenHelpNAResponse)na.response;

        // The help callback only checks the result; nothing else happens on success or failure.
        if (!response.isOK)
            return;

    }

    /// <summary>
    /// 나가기 Command 호출
    /// </summary>
    public void ExitPopup()
    {
        Debug.Log("ExitPopupSample");

        var na = new ExitPopupNACommand();
        na.Finished += OnExitPopupNACommand_Finished;
        na.Run();
    }

    /// <summary>
    /// OnExitPopupNACommand_Finished
    /// </summary>
    void OnExitPopupNACommand_Finished(object sender, EventArgs e)
    {
        Debug.Log("ExitPopup");

        var na = (ExitPopupNACommand)sender;

        //// 응답 실패
        if (!na.isOK)
            return;

        //// 결과 체크
        var response = (ExitPopupNAResponse)na.response;

        // The logout is tracked and the application quits only on a successful response. In the
        // Unity editor, `Application.Quit` has no effect.
        if (!response.isOK)
            return;

        Config.instance.SendTrackEvent("Logout", null);

		// 게임 종료
		Application.Quit();
    }

    /// <summary>
    /// 게임홈페이지방문 Command 호출
    /// </summary>
    public void OpenHomepage()
    {
        Debug.Log("OpenHomepageSample");

        var na = new OpenHomepageNACommand();
        na.Finished += OnOpenHomepageNACommand_Finished;
        na.Run();
    }

    /// <summary>
    /// OnOpenHomepageNACommand_Finished
    /// </summary>
    void OnOpenHomepageNACommand_Finished(object sender, EventArgs e)
    {
        Debug.Log("OpenHomepageNA");

        var na = (OpenHomepageNACommand)sender;

        //// 응답 실패
        if (!na.isOK)
            return;

        //// 결과 체크
        var response = (OpenHomepageNAResponse)na.response;

        // No state or view changes follow the homepage command in either outcome.
        if (!response.isOK)
            return;

    }

    /// <summary>
    /// PUSH설정조회 Command 호출
    /// </summary>
    public void GetPush()
    {
        Debug.Log("GetPush");

        var na = new GetPushNACommand();
        na.Finished += OnGetPushNACommand_Finished;
        na.Run();
    }

    /// <summary>
    /// OnGetPushNACommand_Finished
    /// </summary>
    void OnGetPushNACommand_Finished(object sender, EventArgs e)
    {
        Debug.Log("GetPushNA");

        var na = (GetPushNACommand)sender;

        //// 응답 실패
        if (!na.isOK)
            return;

        //// 결과 체크
        var response = (GetPushNAResponse)na.response;

        // The push settings result is checked but not stored or shown.
        if (!response.isOK)
            return;
    }

    /// <summary>
    /// PUSH설정 Command 호출
    /// </summary>
    public void TogglePush()
    {
        Debug.Log("TogglePush");

        var na = new TogglePushNACommand();
        na.Finished += OnTogglePushNACommand_Finished;
        na.Run();
    }

    /// <summary>
    /// OnTogglePushNACommand_Finished
    /// </summary>
    void OnTogglePushNACommand_Finished(object sender, EventArgs e)
    {
        Debug.Log("TogglePushNA");

        var na = (TogglePushNACommand)sender;

        //// 응답 실패
        if (!na.isOK)
            return;

        //// 결과 체크
        var response = (TogglePushNAResponse)na.response;

        // The toggle result is checked but does not update any local setting.
        if (!response.isOK)
            return;

    }

    /// <summary>
    /// 계정연동 Command 호출
    /// </summary>
    public void Linking()
    {
        Debug.Log("Linking");

        var na = new LinkingNACommand();
        na.Finished += OnLinkingNACommand_Finished;
        na.Run();
    }

    /// <summary>
    /// OnLinkingNACommand_Finished
    /// </summary>
    void OnLinkingNACommand_Finished(object sender, EventArgs e)
    {
        Debug.Log("LinkingNA");

        var na = (LinkingNACommand)sender;

        //// 응답 실패
        if (!na.isOK)
            return;

        //// 결과 체크
        var response = (LinkingNAResponse)na.response;

        // The player returns to login only when the response is not OK and its result equals 101.
        // Any other failure falls through and does nothing.
        if (!response.isOK && response.result == 101) //login failure
        {
			_view.GotoLogin();
			return;
        }
			
    }

    /// <summary>
    /// 계정탈퇴 Command 호출
    /// </summary>
    public void UnRegister()
    {
        Debug.Log("UnRegister");

        var na = new UnRegisterNACommand();
        na.Finished += OnUnRegisterNACommand_Finished;
        na.Run();
    }

    /// <summary>
    /// OnUnRegisterNACommand_Finished
    /// </summary>
    void OnUnRegisterNACommand_Finished(object sender, EventArgs e)
    {
        Debug.Log("LinkingNA");

        var na = (UnRegisterNACommand)sender;

        //// 응답 실패
        if (!na.isOK)
            return;

        //// 결과 체크
        var response = (UnRegisterNAResponse)na.response;

        // On failure the game-server account is left alone. Success continues with the game-server
        // withdraw, skipping the `UserWithdrawalCheck` step.
        if (!response.isOK)
            return;

        // The withdraw reply then clears the saved credentials and returns to login.
        SendUserWithdraw();
    }

    /// <summary>
    /// 보상코드 Command 호출
    /// </summary>
    public void Coupon(string sCouponNumber)
    {
        // In Calraro mode the coupon goes to the publisher command; otherwise it goes to the game
        // server as a `CouponUse` command.
        if (Config.instance.ServiceMode == EnServiceMode.Calraro)
        {
            //// 퍼블리셔 버전
            var na = new CouponNACommand();
            na.Finished += OnCouponNACommand_Finished;
            na.couponNumber = sCouponNumber;
            na.Run();
        }
        else
        {
            //// 자체 서비스 버전
            ClientCommon.CommandBody.CouponUseCommandBody body = new ClientCommon.CommandBody.CouponUseCommandBody();
            // The entered coupon text is sent unchanged as the coupon id.
            body.couponId = sCouponNumber;
            SendGenericCommand(body, ClientCommandName.CouponUse, true, false);
        }
    }

    /// <summary>
    /// OnCouponNACommand_Finished
    /// </summary>
    void OnCouponNACommand_Finished(object sender, EventArgs e)
    {
        Debug.Log("CouponNA");

        var na = (CouponNACommand)sender;

        //// 응답 실패
        if (!na.isOK)
            return;

        //// 결과 체크
        var response = (CouponNAResponse)na.response;

        // The publisher coupon result is checked but nothing follows on success.
        if (!response.isOK)
            return;

    }

    /// <summary>
    /// 시스템잠금해제 Command 호출(펫도감)
    /// </summary>
    public void AchievementUnlock(string sAchievementId)
    {
        Debug.Log("AchievementUnlock");

        var na = new AchievementUnlockNACommand();
        na.Finished += OnAchievementUnlockNACommand_Finished;
        // The achievement id is passed through as given before the command runs.
        na.achievementId = sAchievementId;
        na.Run();
    }

    /// <summary>
    /// OnAchievementUnlockNACommand_Finished
    /// </summary>
    void OnAchievementUnlockNACommand_Finished(object sender, EventArgs e)
    {
        Debug.Log("AchievementUnlockNA");

        var na = (AchievementUnlockNACommand)sender;

        //// 응답 실패
        if (!na.isOK)
            return;

        //// 결과 체크
        var response = (AchievementUnlockNAResponse)na.response;

        if (!response.isOK)
            return;


    }

    #endregion

    /// <summary>
    /// 필드 보스 쿨타임 정보 요청
    /// </summary>
    public void SendContinentBossInfo(int continentId)
    {
        ClientCommon.CommandBody.ContinentBossInfoCommandBody body = new ClientCommon.CommandBody.ContinentBossInfoCommandBody();
        body.continentId = continentId;
        // The reply arrives in `ResponseContinentBossInfo`, which passes it to the view unchanged.
        SendGenericCommand(body, ClientCommandName.ContinentBossInfo, true, false);
    }

    /// <summary>
    /// 필드 보스 쿨타임 정보 응답
    /// </summary>
    public void ResponseContinentBossInfo(ClientCommon.CommandBody.ContinentBossInfoResponseBody body)
    {
        _view.UpdateContinentBossInfo(body);
    }

    public void ChangeFieldBossStatus(bool isSpawned, int continentId)
    {
        // No local state is kept for boss spawn status; the view receives the flag and continent
        // id directly.
        _view.ChangeFieldBossStatus(isSpawned, continentId);
    }

    #region 레벨업 마스터 이벤트 관련

    /// <summary>
    /// 레벨업 마스터 이벤트에서 보상 받기를 요청합니다.
    /// </summary>
    public void SendLevelUpMasterEventEntryRewardReceive(int entryId)
    {
        ClientCommon.CommandBody.LevelUpMasterEventEntryRewardReceiveCommandBody body = new ClientCommon.CommandBody.LevelUpMasterEventEntryRewardReceiveCommandBody();
        body.entryId = entryId;
        // Only the entry id is sent; this file handles no reply for it.
        SendGenericCommand(body, ClientCommandName.LevelUpMasterEventEntryRewardReceive, true, false);
    }

    #endregion

	#region 보스 사냥꾼 이벤트 관련

	/// <summary>
	/// 보스 사냥꾼 이벤트에서 보상 받기를 요청합니다.
	/// </summary>
	public void SendBossSlayerEventRewardReceive(int entryId)
	{
		ClientCommon.CommandBody.BossSlayerEventRewardReceiveCommandBody body = new ClientCommon.CommandBody.BossSlayerEventRewardReceiveCommandBody();
		// The caller's `entryId` is sent in the body's `ranking` field.
		body.ranking = entryId;
		SendGenericCommand(body, ClientCommandName.BossSlayerEventRewardReceive, true, false);
	}
	#endregion

}
