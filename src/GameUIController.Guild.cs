/*
 * Sends guild commands to the server and applies the server's replies and pushed guild events to
 * the selected character's client state. Each Send method fills a command body and passes it to
 * SendGenericCommand. The matching Response method reads the reply body and updates
 * Config.instance.SelectedPlayCharacter.Guild and related state, or only the view, and then
 * refreshes the view. The Fail methods turn server return codes into localized toasts. Remaining
 * times from the server are stored as absolute end times on the Time.realtimeSinceStartup clock.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using LitJson;

using ClientCommon.ServerEventBody;
using ClientCommon.PacketData;
using ClientCommon.CommandBody;

/// <summary>
/// 게임 UI 컨트롤러
/// </summary>
public partial class GameUIController
{
    /// <summary>
    /// Commits the value held in m_nPvpModeId to the selected character, so that field must already
    /// hold the requested mode when this reply is handled. The old id is read first so the toast
    /// can name both the previous mode and the new one.
    /// </summary>
    public void ResponseSetPvpMode(SetPvpModeResponseBody response)
    {
        // Captured before the overwrite on the next line; reading it afterwards would give the new
        // id, and the toast would then name the new mode twice.
        int nOldPvpModeId = Config.instance.SelectedPlayCharacter.PvpModeId;
        Config.instance.SelectedPlayCharacter.PvpModeId = m_nPvpModeId;
        _view.UpdatePvpModeButton();
        // Every mode change also resets the local player's m_bIsAttackByHero flag.
        InGameController.Inst.FindPlayer().m_bIsAttackByHero = false;

        // Both lookups match PvpModeId against PvpModeList. Find returns null when nothing
        // matches, so both the old id and the new id must exist in the list for the Name reads
        // below.
        PvpMode old_pvp_mode = Config.instance.PvpModeList.Find(delegate(PvpMode pm) { return pm.PvpModeId == nOldPvpModeId; });
        PvpMode new_pvp_mode = Config.instance.PvpModeList.Find(delegate(PvpMode pm) { return pm.PvpModeId == m_nPvpModeId; });
        // The format string from Dic receives the old mode name as its first argument and the new
        // mode name as its second.
        _view.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_126"], old_pvp_mode.Name, new_pvp_mode.Name), 0, ToastPosition.Center);
    }

    #region 길드 RequestHandler && Response

    // 길드의 모든 것!! --------
    // GuildCreate
    // GuildMessageRegister
    // GuildDisbandCancellation
    // GuildDisband
    // GuildExit
    // GuildBanish
    // GuildInfo
    // GuildInfoOther
    // GuildSearchByName
    // GuildRequestGuildList
    // GuildRequestGuildMemberList
    // GuildRequestApplyUserList
    // GuildRequestGuildInviteList
    // GuildApply
    // GuildApplyAccept
    // GuildApplyRefuse
    // GuildApplyRefuseAll
    // GuildInvite
    // GuildInviteByName
    // GuildInviteAccept
    // GuildInviteRefuse
    // GuildInviteRefuseAll
    // GuildActiveJournal
    // GuildChangeAutoJoin
    // GuildChangeAutoJoinRefused
    // GuildChangeMemberGrade
    // GuildMandate

    public void SendGuildCreate(string sGuildName, bool bAutoAcceptApplication)
    {
        // Builds the create command from the name and the auto-accept choice. Local state only
        // changes later, when ResponseGuildCreate runs.
        GuildCreateCommandBody body = new GuildCreateCommandBody();
        body.guildName = sGuildName;
        body.isAutoJoin = bAutoAcceptApplication;
		SendGenericCommand(body, ClientCommon.ClientCommandName.GuildCreate, true, false);
    }

    /// <summary>
    /// Charges the creation cost locally from the configured GuildMakeRequiredOwnGold, not from a
    /// value in the reply. For example, 10000 owned gold with a cost of 3000 leaves 7000. The
    /// character's Guild is not set here; only the new id, as a string, goes to the view.
    /// </summary>
    public void ResponseGuildCreate(GuildCreateResponseBody guildCreateResponseBody)
    {
        Config.instance.SelectedPlayCharacter.OwnGold -= Config.instance.GameConfig.GuildMakeRequiredOwnGold;
        _view.UpdateGuildCreate(guildCreateResponseBody.guildId.ToString());
    }

    public void SendGuildMessageRegister(string sMessage)
    {
        // The text is sent as given; no length or empty check happens on this side.
        GuildMessageRegisterCommandBody body = new GuildMessageRegisterCommandBody();
        body.message = sMessage;
		SendGenericCommand(body, ClientCommon.ClientCommandName.GuildMessageRegister, true, false);
    }

    /// <summary>
    /// The reply body is not read; only the view is refreshed.
    /// </summary>
    public void ResponseGuildMessageRegister(GuildMessageRegisterResponseBody guildMessageRegisterResponseBody)
    {
        _view.UpdateGuildMessageRegister();
    }

    public void SendGuildDisbandCancellation()
    {
        GuildDisbandCancelCommandBody body = new GuildDisbandCancelCommandBody();
		SendGenericCommand(body, ClientCommon.ClientCommandName.GuildDisbandCancel, true, false);
    }

    /// <summary>
    /// Clears IsDisbanding as soon as the reply arrives. DisbandRemainingTime is left unchanged, so
    /// code reading that deadline should check IsDisbanding first.
    /// </summary>
    public void ResponseGuildDisbandCancellation(GuildDisbandCancelResponseBody body)
    {
        Config.instance.SelectedPlayCharacter.Guild.IsDisbanding = false;
        _view.UpdateGuildDisbandCancellation();
        _view.Alert(Config.instance.Dic["A27_TXT_243"], Config.instance.Dic["A27_BTN_074"], null);
    }

    public void SendGuildDisband()
    {
        GuildDisbandCommandBody body = new GuildDisbandCommandBody();
        SendGenericCommand(body, ClientCommon.ClientCommandName.GuildDisband, true, false);
    }

    /// <summary>
    /// Marks the guild as disbanding and stores when the disband completes as an absolute end time
    /// rather than a countdown.
    /// </summary>
    public void ResponseGuildDisband(GuildDisbandResponseBody guildDisbandResponseBody)
    {
        Config.instance.SelectedPlayCharacter.Guild.IsDisbanding = true;
        // The server's remaining time is added to realtimeSinceStartup, so it is treated as
        // seconds. For example, 3600 remaining at 120.5 gives 3720.5. Readers compare this value
        // with the current realtimeSinceStartup.
        Config.instance.SelectedPlayCharacter.Guild.DisbandRemainingTime = guildDisbandResponseBody.disbandRemainingTime + Time.realtimeSinceStartup;
        _view.UpdateGuildDisband();
    }

    public void SendGuildExit()
    {
        GuildExitCommandBody body = new GuildExitCommandBody();
        SendGenericCommand(body, ClientCommon.ClientCommandName.GuildExit, true, false);
    }

    /// <summary>
    /// Each cached member is passed to ChangePvpEnemy with true before Guild is cleared. The member
    /// list can only be read while Guild is still set, so the order of these steps matters.
    /// </summary>
    public void ResponseGuildExit(GuildExitResponseBody guildExitResponseBody)
    {
        Debug.Log("Config.instance.SelectedPlayCharacter.Guild : " + Config.instance.SelectedPlayCharacter.Guild);
        // The null check sits in the loop condition, so a guild whose member list was never
        // fetched skips the loop instead of throwing.
        for (int i = 0; Config.instance.SelectedPlayCharacter.Guild.GuildMemberList != null && i < Config.instance.SelectedPlayCharacter.Guild.GuildMemberList.Count; i++)
        {
            InGameController.Inst.ChangePvpEnemy(Config.instance.SelectedPlayCharacter.Guild.GuildMemberList[i].AccountHeroId, true);
        }

        Config.instance.SelectedPlayCharacter.Guild = null;

        // Only the first entry of GuildBattlefieldWinnerBuffList is checked, and the list must
        // hold at least one entry. If that entry's end time is still ahead of now, the buff is
        // cleared and the buff display refreshed; an expired buff is left alone.
        if (Config.instance.GuildBattlefield.GuildBattlefieldWinnerBuffList[0].EndTime > Time.realtimeSinceStartup)
        {
            Config.instance.GuildBattlefield.ClearBuff();
            _view.UpdateBuffs();
        }

        _view.UpdateGuildExit();
    }

    public void SendGuildBanish(int nAccountHeroId)
    {
        GuildBanishCommandBody body = new GuildBanishCommandBody();
        body.accountHeroId = nAccountHeroId;
        SendGenericCommand(body, ClientCommon.ClientCommandName.GuildBanish, true, false);
    }

    public void ResponseGuildBanish(GuildBanishResponseBody guildBanishResponseBody)
    {
        _view.UpdateGuildBanish();
    }

    public void SendGuildInfo()
    {
        GuildInfoCommandBody body = new GuildInfoCommandBody();
        SendGenericCommand(body, ClientCommon.ClientCommandName.GuildInfo, true, false);
    }

    /// <summary>
    /// Writes the reply into the existing Guild object in place rather than replacing it. Guild
    /// must therefore be non-null. Fields the reply does not carry, such as the member list, grade,
    /// point and auto-join flag, keep their values.
    /// </summary>
    public void ResponseGuildInfo(GuildInfoResponseBody guildInfoResponseBody)
    {
        Guild guild = Config.instance.SelectedPlayCharacter.Guild;

        // The Guid id is kept in string form. Senders such as SendGuildInfoOther, SendGuildApply
        // and SendGuildInviteAccept parse such strings back with new Guid.
        guild.GuildId = guildInfoResponseBody.id.ToString();
        guild.Level = guildInfoResponseBody.level;
        guild.MasterId = guildInfoResponseBody.masterId;
        guild.MasterName = guildInfoResponseBody.masterName;
        guild.MemberCount = guildInfoResponseBody.memberCount;
        guild.Message = guildInfoResponseBody.message;
        guild.Name = guildInfoResponseBody.name;
        guild.Gold = guildInfoResponseBody.unOwnGold;
        guild.Water = guildInfoResponseBody.waterOfLife;
        guild.IsDisbanding = guildInfoResponseBody.isDisbanding;
        // Converted to an absolute end time even when isDisbanding is false, so the value only
        // means something while IsDisbanding is true.
        guild.DisbandRemainingTime = guildInfoResponseBody.disbandRemainingTime + Time.realtimeSinceStartup;

        _view.UpdateGuildInfo();
    }

    /// <summary>
    /// The string must be in a valid GUID format. new Guid throws FormatException for a malformed
    /// string and ArgumentNullException for null, before anything is sent.
    /// </summary>
    public void SendGuildInfoOther(string sGuildId)
    {
        GuildInfoOtherCommandBody body = new GuildInfoOtherCommandBody();
        body.guildId = new Guid(sGuildId);
        SendGenericCommand(body, ClientCommon.ClientCommandName.GuildInfoOther, true, false);
    }

    /// <summary>
    /// Builds a separate Guild for another guild and hands it only to the view; the player's own
    /// Guild is not touched.
    /// </summary>
    public void ResponseGuildInfoOther(GuildInfoOtherResponseBody guildInfoOtherResponseBody)
    {
        Guild other = new Guild(guildInfoOtherResponseBody.id.ToString());
        other.Level = guildInfoOtherResponseBody.level;
        other.MasterId = guildInfoOtherResponseBody.masterId;
        other.MasterName = guildInfoOtherResponseBody.masterName;
        other.MemberCount = guildInfoOtherResponseBody.memberCount;
        other.Message = guildInfoOtherResponseBody.message;
        other.Name = guildInfoOtherResponseBody.name;
        other.Gold = guildInfoOtherResponseBody.unOwnGold;
        other.Water = guildInfoOtherResponseBody.waterOfLife;
        other.IsDisbanding = guildInfoOtherResponseBody.isDisbanding;
        other.DisbandRemainingTime = guildInfoOtherResponseBody.disbandRemainingTime + Time.realtimeSinceStartup;

        _view.UpdateGuildInfoOther(other);
    }

    public void SendGuildSearchByName(string sGuildName)
    {
        GuildSearchByNameCommandBody body = new GuildSearchByNameCommandBody();
        body.guildName = sGuildName;
        SendGenericCommand(body, ClientCommon.ClientCommandName.GuildSearchByName, true, false);
    }

    /// <summary>
    /// A null id in the reply means no guild matched the name.
    /// </summary>
    public void ResponseGuildSearchByName(GuildSearchByNameResponseBody guildSearchByNameResponseBody)
    {
        GuildCard card = new GuildCard();

        if (guildSearchByNameResponseBody.id != null)
        {
            // On a match, every card field is copied from the reply and the card goes to the view.
            card.BattlePower = guildSearchByNameResponseBody.battlePower;
            card.GuildId = guildSearchByNameResponseBody.id.ToString();
            card.Level = guildSearchByNameResponseBody.level;
            card.MasterId = guildSearchByNameResponseBody.masterId;
            card.MasterName = guildSearchByNameResponseBody.masterName;
            card.MemberCount = guildSearchByNameResponseBody.memberCount;
            card.Name = guildSearchByNameResponseBody.name;
            _view.UpdateGuildSearchByName(card);
        }
        else
        {
            // On a miss, the view receives a card whose GuildId is empty and whose other fields
            // are left as the new GuildCard holds them.
            card.GuildId = string.Empty;
        }
        
        _view.UpdateGuildSearchByName(card);
    }

    public void SendGuildRequestGuildList(bool bOnlyAutoJoinGuild)
    {
        GuildRequestGuildListCommandBody body = new GuildRequestGuildListCommandBody();
        body.isOnlyAutoJoinGuild = bOnlyAutoJoinGuild;
		SendGenericCommand(body, ClientCommon.ClientCommandName.GuildRequestGuildList, true, false);
    }

    public void ResponseGuildRequestGuildList(GuildRequestGuildListResponseBody guildRequestGuildListResponseBody)
    {
        // The guilds array goes straight to the view and is not cached in Config.
        _view.UpdateGuildRequestGuildList(guildRequestGuildListResponseBody.guilds);
    }

    public void SendGuildRequestGuildMemberList()
    {
        GuildRequestGuildMemberListCommandBody body = new GuildRequestGuildMemberListCommandBody();
        SendGenericCommand(body, ClientCommon.ClientCommandName.GuildRequestGuildMemberList, true, false);
    }

    /// <summary>
    /// Rebuilds the cached member list from the reply, wrapping each PDGuildMember in a
    /// GuildMember.
    /// </summary>
    public void ResponseGuildRequestGuildMemberList(GuildRequestGuildMemberListResponseBody guildRequestGuildMemberListResponseBody)
    {
        List<GuildMember> list = Config.instance.SelectedPlayCharacter.Guild.GuildMemberList;
        PDGuildMember[] guildMembers = guildRequestGuildMemberListResponseBody.guildMembers;

        // Creates the list when it is missing. An existing list instance is reused, so references
        // to it stay valid.
        if (list == null)
        {
            Config.instance.SelectedPlayCharacter.Guild.GuildMemberList = new List<GuildMember>();
            list = Config.instance.SelectedPlayCharacter.Guild.GuildMemberList;
        }
        // Clearing before the refill ensures members no longer in the reply do not survive, and
        // that no member is added twice.
        list.Clear();

        for (int i = 0; i < guildMembers.Length; i++)
        {
            list.Add(new GuildMember(guildMembers[i]));
        }

        // A GuildMemberGrade of 0 is treated as not yet known. In that case the grade is taken
        // from the member whose AccountHeroId equals CharacterAccountId, so the player must be in
        // the returned list. A non-zero grade already stored, for example by ResponseGuildApply,
        // is kept.
        if (Config.instance.SelectedPlayCharacter.Guild.GuildMemberGrade == 0)
        {
            Config.instance.SelectedPlayCharacter.Guild.GuildMemberGrade = list.Find(delegate(GuildMember gm)
            {
                return gm.AccountHeroId == Config.instance.SelectedPlayCharacter.CharacterAccountId;
            }).Grade;
            Debug.Log("GuildMemberGrade : " + Config.instance.SelectedPlayCharacter.Guild.GuildMemberGrade);
        }

        _view.UpdateGuildRequestGuildMemberList();
    }

    public void SendGuildRequestApplyUserList()
    {
        GuildRequestApplyUserListCommandBody body = new GuildRequestApplyUserListCommandBody();
        SendGenericCommand(body, ClientCommon.ClientCommandName.GuildRequestApplyUserList, true, false);
    }

    /// <summary>
    /// Besides passing the applicants to the view, this reply refreshes GuildAutoJoin. It is the
    /// only place in this class that sets that flag.
    /// </summary>
    public void ResponseGuildRequestApplyUserList(GuildRequestApplyUserListResponseBody guildRequestApplyUserListResponseBody)
    {
        Config.instance.SelectedPlayCharacter.Guild.GuildAutoJoin = guildRequestApplyUserListResponseBody.isAutoJoin;
        _view.UpdateGuildRequestApplyUserList(guildRequestApplyUserListResponseBody.appUsers);
    }

    public void SendGuildRequestGuildInviteList()
    {
        GuildRequestGuildInviteListCommandBody body = new GuildRequestGuildInviteListCommandBody();
		SendGenericCommand(body, ClientCommon.ClientCommandName.GuildRequestGuildInviteList, true, false);
    }

    /// <summary>
    /// The invite list goes straight to the view and is not stored locally.
    /// </summary>
    public void ResponseGuildRequestGuildinviteList(GuildRequestGuildInviteListResponseBody guildRequestGuildinviteListResponseBody)
    {
        _view.UpdateGuildRequestGuildInviteList(guildRequestGuildinviteListResponseBody.guilds);
    }

    /// <summary>
    /// The id string must be a valid GUID, otherwise new Guid throws before sending.
    /// </summary>
    public void SendGuildApply(string sGuildId)
    {
        GuildApplyCommandBody body = new GuildApplyCommandBody();
        body.guildId = new Guid(sGuildId);
		SendGenericCommand(body, ClientCommon.ClientCommandName.GuildApply, true, false);
    }

    /// <summary>
    /// When isMember is true, the character is treated as joined. A new Guild replaces any earlier
    /// one and is filled with the name, grade and point from the reply. When isMember is false, no
    /// local state changes and only the view learns the outcome.
    /// </summary>
    public void ResponseGuildApply(GuildApplyResponseBody guildApplyResponseBody)
    {
        if (guildApplyResponseBody.isMember)
        {
            Config.instance.SelectedPlayCharacter.Guild = new Guild(guildApplyResponseBody.guildId.ToString());
            Config.instance.SelectedPlayCharacter.Guild.Name = guildApplyResponseBody.guildName;
            Config.instance.SelectedPlayCharacter.Guild.GuildMemberGrade = guildApplyResponseBody.guildMemberGrade;
            Config.instance.SelectedPlayCharacter.Guild.GuildPoint = guildApplyResponseBody.guildPoint;

            // A remaining time of zero or less sets no buff. For example, 600 remaining at
            // realtimeSinceStartup 50 sets an end time of 650.
            if (guildApplyResponseBody.guildBattlefieldWinnerBuffRemainingTime > 0)
            {
                Config.instance.GuildBattlefield.SetBuff(guildApplyResponseBody.guildBattlefieldWinnerBuffRemainingTime + Time.realtimeSinceStartup);
                _view.UpdateBuffs();
            }
        }
        _view.UpdateGuildApply(guildApplyResponseBody.isMember);
    }

    public void SendGuildApplyAccept(int nAccountHeroId)
    {
        GuildApplyAcceptCommandBody body = new GuildApplyAcceptCommandBody();
        body.accountHeroId = nAccountHeroId;
        SendGenericCommand(body, ClientCommon.ClientCommandName.GuildApplyAccept, true, false);
    }

    /// <summary>
    /// No cached list is edited here. Refreshed applicant or member data only arrives through a
    /// later request such as SendGuildRequestApplyUserList or SendGuildRequestGuildMemberList.
    /// </summary>
    public void ResponseGuildApplyAccept(GuildApplyAcceptResponseBody guildApplyAcceptResponseBody)
    {
        _view.UpdateGuildApplyAccept();
    }

    public void SendGuildApplyRefuse(int nAccountHeroId)
    {
        GuildApplyRefuseCommandBody body = new GuildApplyRefuseCommandBody();
        body.accountHeroId = nAccountHeroId;
        SendGenericCommand(body, ClientCommon.ClientCommandName.GuildApplyRefuse, true, false);
    }

    public void ResponseGuildApplyRefuse(GuildApplyRefuseResponseBody guildApplyRefuseResponseBody)
    {
        // Like the accept reply, this leaves all local lists unchanged and only refreshes the
        // view.
        _view.UpdateGuildApplyRefuse();
    }

    public void SendGuildApplyRefuseAll()
    {
        GuildApplyRefuseAllCommandBody body = new GuildApplyRefuseAllCommandBody();
		SendGenericCommand(body, ClientCommon.ClientCommandName.GuildApplyRefuseAll, true, false);
    }

    public void ResponseGuildApplyRefuseAll(GuildApplyRefuseAllResponseBody guildApplyRefuseAllResponseBody)
    {
        // Only the view is refreshed; local state is untouched.
        _view.UpdateGuildApplyRefuseAll();
    }

    public void SendGuildInvite(int nAccountHeroId)
    {
        GuildInviteCommandBody body = new GuildInviteCommandBody();
        body.accountHeroId = nAccountHeroId;
        SendGenericCommand(body, ClientCommon.ClientCommandName.GuildInvite, true, false);
    }

    public void ResponseGuildInvite(GuildInviteResponseBody guildInviteResponseBody)
    {
        _view.UpdateGuildInvite();
    }

    public void SendGuildInviteByName(string sHeroName)
    {
        GuildInviteByNameCommandBody body = new GuildInviteByNameCommandBody();
        // The target is identified by hero name rather than by id; the reply body is not read
        // afterwards.
        body.accountHeroName = sHeroName;
        SendGenericCommand(body, ClientCommon.ClientCommandName.GuildInviteByName, true, false);
    }

    public void ResponseGuildInviteByName(GuildInviteByNameResponseBody guildInviteByNameResponseBody)
    {
        _view.UpdateGuildInviteByName();
    }

    public void SendGuildInviteAccept(string sGuildId)
    {
        GuildInviteAcceptCommandBody body = new GuildInviteAcceptCommandBody();
        body.guildId = new Guid(sGuildId);
		SendGenericCommand(body, ClientCommon.ClientCommandName.GuildInviteAccept, true, false);
    }

    /// <summary>
    /// Unlike ResponseGuildApply and ResponseGuildApplicationAcceptEvent, this reply does not build
    /// a Guild object. Only the winner buff, when its remaining time is positive, and the view are
    /// updated, so SelectedPlayCharacter.Guild stays as it was.
    /// </summary>
    public void ResponseGuildInviteAccept(GuildInviteAcceptResponseBody guildInviteAcceptResponseBody)
    {
        if (guildInviteAcceptResponseBody.guildBattlefieldWinnerBuffRemainingTime > 0)
        {
            // Uses the same conversion as the apply path: the remaining time plus the current
            // realtimeSinceStartup gives the buff's end time.
            Config.instance.GuildBattlefield.SetBuff(guildInviteAcceptResponseBody.guildBattlefieldWinnerBuffRemainingTime + Time.realtimeSinceStartup);
            _view.UpdateBuffs();
        }
        _view.UpdateGuildInviteAccept();
    }

    public void SendGuildInviteRefuse(string sGuildId)
    {
        // The string must be a valid GUID, otherwise new Guid throws before sending.
        GuildInviteRefuseCommandBody body = new GuildInviteRefuseCommandBody();
        body.guildId = new Guid(sGuildId);
		SendGenericCommand(body, ClientCommon.ClientCommandName.GuildInviteRefuse, true, false);
    }

    public void ResponseGuildInviteRefuse(GuildInviteRefuseResponseBody guildInviteRefuseResponseBody)
    {
        _view.UpdateGuildInviteRefuse();
    }

    public void SendGuildInviteRefuseAll()
    {
        GuildInviteRefuseAllCommandBody body = new GuildInviteRefuseAllCommandBody();
        SendGenericCommand(body, ClientCommon.ClientCommandName.GuildInviteRefuseAll, true, false);
    }

    public void ResponseGuildInviteRefuseAll(GuildInviteRefuseAllResponseBody guildInviteRefuseAllResponseBody)
    {
        _view.UpdateGuildInviteRefuseAll();
    }

    public void SendGuildActiveJournal()
    {
        GuildActiveJournalCommandBody body = new GuildActiveJournalCommandBody();
        SendGenericCommand(body, ClientCommon.ClientCommandName.GuildActiveJournal, true, false);
    }

    public void ResponseGuildActiveJournal(GuildActiveJournalResponseBody guildActiveJournalResponseBody)
    {
        // The guildActiveLogs array is passed to the view as is, without local caching.
        _view.UpdateGuildActiveJournal(guildActiveJournalResponseBody.guildActiveLogs);
    }

    public void SendGuildChangeAutoJoin()
    {
        // The command carries no value, and the resulting setting is not read from the reply or
        // written to GuildAutoJoin here.
        GuildChangeAutoJoinCommandBody body = new GuildChangeAutoJoinCommandBody();
		SendGenericCommand(body, ClientCommon.ClientCommandName.GuildChangeAutoJoin, true, false);
    }

    public void ResponseGuildChangeAutoJoin(GuildChangeAutoJoinResponseBody guildChangeAutoJoinResponseBody)
    {
        _view.UpdateGuildChangeAutoJoin();
    }

    public void SendGuildChangeAutoJoinRefused()
    {
        // Like the auto-join command, this sends no value and changes no local flag in its reply
        // handler.
        GuildChangeAutoJoinRefusedCommandBody body = new GuildChangeAutoJoinRefusedCommandBody();
		SendGenericCommand(body, ClientCommon.ClientCommandName.GuildChangeAutoJoinRefused, true, false);
    }

    public void ResponseGuildChangeAutoJoinRefused(GuildChangeAutoJoinRefusedResponseBody guildChangeAutoJoinRefusedResponseBody)
    {
        _view.UpdateGuildChangeAutoJoinRefused();
    }

    public void SendGuildChangeMemberGrade(int nAccountHoerId, int nGrade)
    {
        GuildChangeMemberGradeCommandBody body = new GuildChangeMemberGradeCommandBody();
        // nAccountHoerId is sent as accountHeroId, together with the target grade.
        body.accountHeroId = nAccountHoerId;
        body.guildMemberGrade = nGrade;
        SendGenericCommand(body, ClientCommon.ClientCommandName.GuildChangeMemberGrade, true, false);
    }

    public void ResponseGuildChangeMemberGrade(GuildChangeMemberGradeResponseBody guildChangeMemberGradeResponseBody)
    {
        // The member list is not updated with the new grade; only the view is refreshed.
        _view.UpdateGuildChangeMemberGrade();
    }

    public void SendGuildMandate(int nAccountHeroId)
    {
        GuildMandateCommandBody body = new GuildMandateCommandBody();
        body.accountHeroId = nAccountHeroId;
        SendGenericCommand(body, ClientCommon.ClientCommandName.GuildMandate, true, false);
    }

    /// <summary>
    /// After handing over, the local player's grade is set to 3 both in Guild.GuildMemberGrade and
    /// on the player's own entry in GuildMemberList, so the two agree. This needs the member list
    /// to be loaded and to contain the player. The recipient's entry is not changed locally.
    /// </summary>
    public void ResponseGuildMandate(GuildMandateResponseBody guildMandateResponseBody)
    {
        Config.instance.SelectedPlayCharacter.Guild.GuildMemberGrade = 3;
        Config.instance.SelectedPlayCharacter.Guild.GuildMemberList.Find(delegate(GuildMember gm)
        {
            return gm.AccountHeroId == Config.instance.SelectedPlayCharacter.CharacterAccountId;
        }).SetGrade(3);
        _view.UpdateGuildMandate();
    }

    #endregion

    #region 길드 에러

    /// <summary>
    /// Maps each server return code to one localized toast. Codes without a case, including 104,
    /// show nothing.
    /// </summary>
    public void GuildCreateFail(short nReturnCode)
    {
        switch (nReturnCode)
        {
            case 101:
                // 보유한 골드보다 길드창설 소요 골드가 큽니다.
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_010"], 0, ToastPosition.Center);
                break;
            case 102:
                // 이미 길드에 가입한 상태입니다.
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_228"], 0, ToastPosition.Center);
                break;
            case 103:
                // 생성하고자 하는 길드명이 존재합니다.
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_234"], 0, ToastPosition.Center);
                break;
            case 105:
                // 서버 대표 캐릭터만 길드를 생성할 수 있습니다.
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_231"], 0, ToastPosition.Center);
                break;
        }
    }

    /// <summary>
    /// Codes 101 to 107 each show one toast. Code 106 reuses the text key that GuildCreateFail uses
    /// for 105.
    /// </summary>
    public void GuildApplyFail(short nReturnCode)
    {
        switch (nReturnCode)
        {
            case 101:
                // 이미 가입신청을 했습니다.
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_211"], 0, ToastPosition.Center);
                break;
            case 102:
                // 길드의 정원이 초과되어 가입할 수 없습니다.
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_055"], 0, ToastPosition.Center);
                break;
            case 103:
                // 가입신청에 필요한 골드가 부족합니다.
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_052"], 0, ToastPosition.Center);
                break;
            case 104:
                // 가입신청 인원이 초과했습니다.
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_212"], 0, ToastPosition.Center);
                break;
            case 105:
                // 가입하고자 하는 길드가 존재하지 않습니다.
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_053"], 0, ToastPosition.Center);
                break;
            case 106:
                // 서버 대표 캐릭터만 길드에 가입할 수 있습니다.
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_231"], 0, ToastPosition.Center);
                break;
            case 107:
                // 길드 활동에 제한이 있는 상태에서는 길드에 가입할 수 없습니다. (UNLIMITED_RESTRICTION_TIME_NO, UNLIMITED_EXPLORATION_TIME_NO)
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_240"], 0, ToastPosition.Center);
                break;
        }
    }

    /// <summary>
    /// Code 105 reuses the text key that GuildInviteFail uses for 107. Unlisted codes show nothing.
    /// </summary>
    public void GuildApplyAcceptFail(short nReturnCode)
    {
        switch (nReturnCode)
        {
            case 101:
                // session 캐릭터는 가입수락을 할 수 없습니다.
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_213"], 0, ToastPosition.Center);
                break;
            case 102:
                // 대상 캐릭터가 존재하지 않습니다.
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_099"], 0, ToastPosition.Center);
                break;
            case 103:
                // 길드원 정원이 초과되었습니다.
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_042"], 0, ToastPosition.Center);
                break;
            case 104:
                // 대상 유저는 길드 가입신청을 한 상태가 아닙니다.
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_232"], 0, ToastPosition.Center);
                break;
            case 105:
                // 길드 해체를 진행 중인 길드가 있는 캐릭터는 길드에 가입 신청을 받아들일 수 없습니다. (UNLIMITED_RESTRICTION_TIME_NO, UNLIMITED_EXPLORATION_TIME_NO)
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_238"], 0, ToastPosition.Center);
                break;
        }
    }

    /// <summary>
    /// Codes 101 to 107 each have a case. Code 106 shares its text key with GuildInviteAcceptFail
    /// code 105.
    /// </summary>
    public void GuildInviteFail(short nReturnCode)
    {
        switch (nReturnCode)
        {
            case 101:
                // 길드에 가입신청한 길드원은 초대할 수 없습니다.
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_201"], 0, ToastPosition.Center);
                break;
            case 102:
                // 이미 길드에 속해있는 캐릭터는 초대하실 수 없습니다.
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_200"], 0, ToastPosition.Center);
                break;
            case 103:
                // 대상 캐릭터가 존재하지 않습니다.
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_099"], 0, ToastPosition.Center);
                break;
            case 104:
                // 대상 유저의 길드 초대 수신거부 설정을 확인해 주세요.
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_202"], 0, ToastPosition.Center);
                break;
            case 105:
                // 대상이 초대에 응답할 수 있는 상태가 아닙니다. [상대방에게 이미 길드 초대가 왔는데~ 지금은 응답 할 수 없어요] (UNLIMITED_RESTRICTION_TIME_NO, UNLIMITED_EXPLORATION_TIME_NO)
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_203"], 0, ToastPosition.Center);
                break;
            case 106:
                // 길드원이 1명 이상인 캐릭터는 길드를 초대할 수 없습니다.
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_233"], 0, ToastPosition.Center);
                break;
            case 107:
                // 길드 해체를 진행 중인 길드가 있는 캐릭터는 길드에 초대를 할 수 없습니다. (UNLIMITED_RESTRICTION_TIME_NO, UNLIMITED_EXPLORATION_TIME_NO)
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_238"], 0, ToastPosition.Center);
                break;
        }
    }

    /// <summary>
    /// Code 101 goes through GuildTargetException instead of its own toast. Code 104 has no case
    /// and shows nothing.
    /// </summary>
    public void GuildInviteAcceptFail(short nReturnCode)
    {
        switch (nReturnCode)
        {
            case 101:
                // 대상 길드가 존재하지 않습니다.
                GuildTargetException();
                break;
            case 102:
                // 이미 길드에 속한 캐릭터는 다른 길드에 가입할 수 없습니다.
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_032"], 0, ToastPosition.Center);
                break;
            case 103:
                // 길드원 정원이 초과되었습니다.
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_053"], 0, ToastPosition.Center);
                break;
            case 105:
                // 길드원이 1명 이상인 캐릭터는 초대를 받아들일 수 없습니다.
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_233"], 0, ToastPosition.Center);
                break;
            case 106:
                // 길드 활동에 제한이 있는 상태에서는 길드에 가입할 수 없습니다. (UNLIMITED_RESTRICTION_TIME_NO, UNLIMITED_EXPLORATION_TIME_NO)
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_240"], 0, ToastPosition.Center);
                break;
        }
    }

    /// <summary>
    /// Code 101 goes through GuildTargetCharacterException. Other codes besides 102 show nothing.
    /// </summary>
    public void GuildChangeMemberGradeFail(short nReturnCode)
    {
        switch (nReturnCode)
        {
            case 101:
                // 대상 캐릭터를 길드에서 찾을 수 없습니다.
                GuildTargetCharacterException();
                break;
            case 102:
                // 길드장의 등급은 변경할 수 없습니다.
                _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_214"], 0, ToastPosition.Center);
                break;
        }
    }

    /// <summary>
    /// Drops the cached Guild when one is set and then lets the view handle the error. Unlike the
    /// exit and banish paths, no winner buff is cleared here.
    /// </summary>
    public void GuildException() 
    {
        // COMMON_USER_SEVER_FAIL 유저 데이터 오류
        // COMMON_PLAYER_NO_GUILD 길드에 속한 캐릭터가 아닙니다.
        if (Config.instance.SelectedPlayCharacter.Guild != null)
        {
            Config.instance.SelectedPlayCharacter.Guild = null;
        }
        _view.GuildException();
    }

    /// <summary>
    /// Shared text used by GuildInviteAcceptFail for code 101.
    /// </summary>
    public void GuildTargetException() 
    {
        // 가입신청이 취소 되었습니다.
        _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_033"], 0, ToastPosition.Center);
    }

    /// <summary>
    /// Shared text used by GuildChangeMemberGradeFail for code 101.
    /// </summary>
    public void GuildTargetCharacterException()
    {
        // 길드원이 탈퇴하였습니다.
        _view.DisplayToastMessage(Config.instance.Dic["A27_TXT_106"], 0, ToastPosition.Center);
    }

    #endregion

    #region 서버 이벤트

    /// <summary>
    /// Replaces Guild with a new object built from the pushed event. Only the id, the name and a
    /// locally chosen grade of 3 are set here; other details arrive only through a later
    /// ResponseGuildInfo or member list reply.
    /// </summary>
    public void ResponseGuildApplicationAcceptEvent(SEBGuildApplicationAcceptedEventBody guildApplicationAcceptEventBody)
    {
        Config.instance.SelectedPlayCharacter.Guild = new Guild(guildApplicationAcceptEventBody.guildId.ToString());
        Config.instance.SelectedPlayCharacter.Guild.Name = guildApplicationAcceptEventBody.guildName;
        Config.instance.SelectedPlayCharacter.Guild.GuildMemberGrade = 3;

        if (guildApplicationAcceptEventBody.guildBattlefieldWinnerBuffRemainingTime > 0)
        {
            // Same remaining-to-absolute conversion as in the apply and invite-accept replies; a
            // non-positive value leaves the buff alone.
            Config.instance.GuildBattlefield.SetBuff(guildApplicationAcceptEventBody.guildBattlefieldWinnerBuffRemainingTime + Time.realtimeSinceStartup);
            _view.UpdateBuffs();
        }

        _view.UpdateGuildApplicationAcceptEvent();
    }

    public void ResponseGuildApplicationReceivedEvent(SEBGuildApplicationReceivedEventBody guildApplicationReceivedEventBody)
    {
        // The event body is not read; the view alone reacts.
        _view.UpdateGuildApplicationReceivedEvent();
    }

    /// <summary>
    /// Clears the guild and, when still active, the winner buff, as ResponseGuildExit does. The
    /// ChangePvpEnemy pass over former members is not made here.
    /// </summary>
    public void ResponseGuildBanishedEvent(SEBGuildBanishedEventBody guildBanishedEventBody)
    {
        Config.instance.SelectedPlayCharacter.Guild = null;

        if (Config.instance.GuildBattlefield.GuildBattlefieldWinnerBuffList[0].EndTime > Time.realtimeSinceStartup)
        {
            Config.instance.GuildBattlefield.ClearBuff();
            _view.UpdateBuffs();
        }

        _view.UpdateGuildBanishedEvent();
    }

    /// <summary>
    /// Applies the same disbanding state as ResponseGuildDisband, then also posts a chat line and,
    /// when configured, a system message. It ends with the same view update as
    /// ResponseGuildDisband.
    /// </summary>
    public void ResponseGuildDisbandStartEvent(SEBGuildDisbandStartEventBody body)
    {
        Config.instance.SelectedPlayCharacter.Guild.IsDisbanding = true;
        Config.instance.SelectedPlayCharacter.Guild.DisbandRemainingTime = body.disbandRemainingTime + Time.realtimeSinceStartup;


        // The chat entry uses ChatType 6 and an empty item array rather than null before it goes
        // to EventChat.
        Chat chat = new Chat();
        chat.ChatType = 6;
        chat.Message = Config.instance.Dic["A27_TXT_237"];
        chat.ChatItemList = new PDChatItem[0];
        EventChat(chat);

        // The system message is looked up by MessageId 43. If the list has no such entry, nothing
        // is shown and the view update below still runs.
        SystemMessage sysMsg = Config.instance.SystemMessageList.Find(delegate(SystemMessage id) { return id.MessageId == 43; });
        if (sysMsg != null)
        {
            _view.EventSystemMessage(sysMsg.Description);
        }

        _view.UpdateGuildDisband();
    }

    /// <summary>
    /// Mirrors ResponseGuildDisbandCancellation: IsDisbanding is cleared and DisbandRemainingTime
    /// is left as it was.
    /// </summary>
    public void ResponseGuildDisbandCancelEvent(SEBGuildDisbandCancelEventBody body)
    {
        Config.instance.SelectedPlayCharacter.Guild.IsDisbanding = false;

        Chat chat = new Chat();
        chat.ChatType = 6;
        chat.Message = Config.instance.Dic["A27_TXT_244"];
        chat.ChatItemList = new PDChatItem[0];
        EventChat(chat);

        // Looked up by MessageId 46; a missing entry just skips the message.
        SystemMessage sysMsg = Config.instance.SystemMessageList.Find(delegate(SystemMessage id) { return id.MessageId == 46; });
        if (sysMsg != null)
        {
            _view.EventSystemMessage(sysMsg.Description);
        }

        _view.UpdateGuildDisbandCancellation();
    }

    /// <summary>
    /// Clears the guild and any still-active winner buff, as the banish event does. Unlike
    /// ResponseGuildExit, ChangePvpEnemy is not called for former members before Guild becomes
    /// null.
    /// </summary>
    public void ResponseGuildDisbandedEvent(SEBGuildDisbandedEventBody guildDisBandedEventBody)
    {
        Config.instance.SelectedPlayCharacter.Guild = null;

        if (Config.instance.GuildBattlefield.GuildBattlefieldWinnerBuffList[0].EndTime > Time.realtimeSinceStartup)
        {
            Config.instance.GuildBattlefield.ClearBuff();
            _view.UpdateBuffs();
        }

        // Looked up by MessageId 45; a missing entry just skips the message, and the view update
        // still follows.
        SystemMessage sysMsg = Config.instance.SystemMessageList.Find(delegate(SystemMessage id) { return id.MessageId == 45; });
        if (sysMsg != null)
        {
            _view.EventSystemMessage(sysMsg.Description);
        }

        _view.UpdateGuildDisbandedEvent();
    }

    #endregion
}
