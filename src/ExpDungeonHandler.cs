/*
 * Photon handlers that connect server traffic to the ExpDungeon client. Event handlers read raw
 * bytes from the EventBody parameter, deserialize them into the matching server event body and
 * pass the result to an ExpDungeonController method. Each event handler first casts its Controller
 * with as and does nothing when it is not an ExpDungeonController. Operation handlers read the
 * Body parameter of a command response, and the reward pick ones accept any InGameController and
 * report to its InGame UI. Every handler here reports Code 0, and the event handlers leave SubCode
 * to the base.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using System;
using System.Text;
using ClientCommon;

public class EnterExpDungeonEventHandler : PhotonEventHandler
{
    public EnterExpDungeonEventHandler(ExpDungeonController controller) : base(controller) { }
    public override byte Code
    {
        get
        {
            return 0;
        }
    }
    public override int? SubCode
    {
        get
        {
            return base.SubCode;
        }
    }
    /// <summary>
    /// Handles another hero entering: the accountHero from the hero enter body goes to
    /// ReceiveEnterUser.
    /// </summary>
    public override void OnHandleEvent(EventData eventData) {

        Debug.Log("EnterExpDungeonEventHandler :: " + eventData.Code);
        ExpDungeonController dc = this.Controller as ExpDungeonController;
        if (dc != null) {
            ClientCommon.ServerEventBody.SEBHeroEnterEventBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBHeroEnterEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            dc.ReceiveEnterUser(body.accountHero);
        }

    }
}

public class EnterExpDungeonHandler : PhotonOperationHandler
{
    public EnterExpDungeonHandler(ExpDungeonController controller) : base(controller) { }

    /// <summary>
    /// 헤더로 전달 받은 OperationCode
    /// </summary>
    public override byte Code
    {
        get
        {
            return 0;
        }
    }

    /// <summary>
    /// Handles the reply to the enter command; ReturnCode is only logged, and only the presence of
    /// the Body parameter decides between entering and returning to the previous scene.
    /// </summary>
    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("EnterExpDungeonHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        ExpDungeonController dc = this.Controller as ExpDungeonController;
        // The Body parameter is read as raw bytes, and a null value means the reply carries no
        // enter data.
        byte[] serialBody = ((byte[])response.Parameters[(byte)ParameterCode.Body]);
        if (serialBody != null) {

            // The current server time is estimated as the stored ServerTime plus the real time
            // elapsed since the stored RealtimeSinceStartup; for example, a ServerTime of 23:59:50
            // stored at 100 s with a current realtime of 115 s gives 00:00:05 on the next day.
            TimeSpan diffTime = TimeSpan.FromSeconds(Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup);
            DateTime serverTimeNow = Config.instance.GameConfig.ServerTime + diffTime;

            if (dc != null) {
                ClientCommon.CommandBody.ExpDungeonPlayResponseBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.ExpDungeonPlayResponseBody>(serialBody);

                // When the reply's date equals the estimated current date, the first
                // ExpDungeonList entry updates its count; a different date, as in the midnight
                // example above, resets the dungeon counts through ResetDungeonCounts instead.
                if (body.date == serverTimeNow.Date ) {
                    Config.instance.ExpDungeonList[0].UpdateExpDungeonCount();
                } else {
                    Config.instance.ResetDungeonCounts();
                }

                ((InGame)dc.ControlledView).gameUI.SetMainQuestComplete(-6);
                // Entry uses only the local hero from the reply, and the list of other heroes is
                // passed as null.
                dc.ReceiveEnterPlayer(body.myAccountHero, null);

                // When the auto battle base setting is on, the character is flagged IsTeleport
                // after entering.
                if (Config.instance.GameConfig.AutoBattleBaseSetting)
                    Config.instance.SelectedPlayCharacter.IsTeleport = true;
            }
        } else {
            dc.MovePrevScene();
        }
    }
}

public class ExitExpDungeonEventHandler : PhotonEventHandler
{
    public ExitExpDungeonEventHandler(ExpDungeonController controller) : base(controller) { }
    public override byte Code
    {
        get
        {
            return 0;
        }
    }
    public override int? SubCode
    {
        get
        {
            return base.SubCode;
        }
    }
    /// <summary>
    /// Handles another hero leaving: only the accountHeroId from the exit body reaches
    /// ReceiveExitUser.
    /// </summary>
    public override void OnHandleEvent(EventData eventData)
    {
        Debug.Log("EnterDungeonEventHandler :: " + eventData.Code);
        ExpDungeonController dc = this.Controller as ExpDungeonController;
        if (dc != null)
        {
            ClientCommon.ServerEventBody.SEBHeroExitEventBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBHeroExitEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            dc.ReceiveExitUser(body.accountHeroId);
        }
    }
}

public class ExitExpDungeonHandler : PhotonOperationHandler
{
    public ExitExpDungeonHandler(ExpDungeonController controller) : base(controller) { }
    public override byte Code
    {
        get
        {
            return 0;
        }
    }

    public override void OnHandleResponse(OperationResponse response)
    {

    }
}

public class ExpDungeonBossBattleStartEventHandler : PhotonEventHandler
{
    public ExpDungeonBossBattleStartEventHandler(ExpDungeonController controller) : base(controller) { }
    public override byte Code
    {
        get
        {
            return 0;
        }
    }
    public override int? SubCode
    {
        get
        {
            return base.SubCode;
        }
    }
    /// <summary>
    /// The boss battle start arrives as a wave start body, and the UI enters its dungeon start
    /// state before the wave's monsters are counted and spawned.
    /// </summary>
    public override void OnHandleEvent(EventData eventData)
    {
        ExpDungeonController dc = this.Controller as ExpDungeonController;
        if (dc != null)
        {                        
            ClientCommon.ServerEventBody.SEBExpDungeonWaveStartEventBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBExpDungeonWaveStartEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            ((InGame)dc.ControlledView).gameUI.DungeonStart();
            dc.ReceiveMonstersAddEvent(body.wave, body.monsters);
        }
    }
}

public class ExpDungeonClearEventHandler : PhotonEventHandler
{
    public ExpDungeonClearEventHandler(ExpDungeonController controller) : base(controller) { }
    public override byte Code
    {
        get
        {
            return 0;
        }
    }
    public override int? SubCode
    {
        get
        {
            return base.SubCode;
        }
    }
    public override void OnHandleEvent(EventData eventData) {

        Debug.Log("StoryDungeonClearEventHandler :: " + eventData.Code);
        ExpDungeonController dc = this.Controller as ExpDungeonController;
        if (dc != null) {
            ClientCommon.ServerEventBody.SEBExpDungeonClearEventBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBExpDungeonClearEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);



            // Before the clear flow runs, a main quest whose TargetContinentId is -6 (the value
            // the enter reply passes to SetMainQuestComplete) is marked objective-complete; a null
            // MainQuest skips this step.
            if (Config.instance.SelectedPlayCharacter.MainQuest != null) {
                if (Config.instance.SelectedPlayCharacter.MainQuest.TargetContinentId == -6) {
                    Config.instance.SelectedPlayCharacter.MainQuest.ObjectiveCompleted = true;
                }
            }
            // ReceiveClearDungeonEvent then revives heroes and starts the view's clear sequence.
            dc.ReceiveClearDungeonEvent( body );
        }

    }
}

public class ExpDungeonExitEventHandler : PhotonEventHandler
{
    public ExpDungeonExitEventHandler(ExpDungeonController controller) : base(controller) { }
    public override byte Code
    {
        get
        {
            return 0;
        }
    }
    public override int? SubCode
    {
        get
        {
            return base.SubCode;
        }
    }
    /// <summary>
    /// The exit body goes to ReceiveExitDungeonEvent, which picks the next scene from its
    /// continentId.
    /// </summary>
    public override void OnHandleEvent(EventData eventData) {

        Debug.Log("StoryDungeonExitEventHandler :: " + eventData.Code);
        ExpDungeonController dc = this.Controller as ExpDungeonController;
        if (dc != null) {
            ClientCommon.ServerEventBody.SEBExpDungeonExitEventBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBExpDungeonExitEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            dc.ReceiveExitDungeonEvent(body);
        }

    }
}

public class ExpDungeonFailEventHandler : PhotonEventHandler
{
    public ExpDungeonFailEventHandler(ExpDungeonController controller) : base(controller) { }
    public override byte Code
    {
        get
        {
            return 0;
        }
    }
    public override int? SubCode
    {
        get
        {
            return base.SubCode;
        }
    }
    /// <summary>
    /// The fail body goes to ReceiveFailDungeonEvent, which revives dead heroes and shows the fail
    /// panel.
    /// </summary>
    public override void OnHandleEvent(EventData eventData) {

        Debug.Log("StoryDungeonFailEventHandler :: " + eventData.Code);
        ExpDungeonController dc = this.Controller as ExpDungeonController;
        if (dc != null) {
            ClientCommon.ServerEventBody.SEBExpDungeonFailEventBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBExpDungeonFailEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            dc.ReceiveFailDungeonEvent( body );
        }

    }
}

public class SetMonsterExpDungeonOwnershipHandler : PhotonOperationHandler
{
    public SetMonsterExpDungeonOwnershipHandler(ExpDungeonController controller) : base(controller) { }

    /// <summary>
    /// 헤더로 전달 받은 OperationCode
    /// </summary>
    public override byte Code
    {
        get
        {
            return 0;
        }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        string messageFromServer = Encoding.UTF8.GetString((byte[])response.Parameters[(byte)ParameterCode.Body]);
        if (messageFromServer != null)
        {
            ExpDungeonController dc = this.Controller as ExpDungeonController;
            if (dc != null)
            {

            }
        }
    }
}

/// <summary>
/// Handles a reward pick reply for any InGameController: on Success the changed slot, dia, picked
/// entry id and reward gear go to the InGame UI, and any other return code is only logged.
/// </summary>
public class ExpDungeonClearRewardPickHandler : PhotonOperationHandler
{
    InGameController _controller;

    public ExpDungeonClearRewardPickHandler(InGameController controller) : base(controller)
    {
        _controller = controller;
    }

    /// <summary>
    /// 헤더로 전달 받은 OperationCode
    /// </summary>
    public override byte Code
    {
        get
        {
            return 0;
        }
    }


    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("ExpDungeonClearRewardPickHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.ExpDungeonClearRewardPickResponseBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.ExpDungeonClearRewardPickResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

            // ResponseRewardPick takes an array, so a single changed slot becomes a one-element
            // array, and null is passed when no slot changed.
            ClientCommon.PacketData.PDInventorySlot[] inventorySlots = null;
            if (body.changedInventorySlot != null)
            {
                inventorySlots = new ClientCommon.PacketData.PDInventorySlot[1] { body.changedInventorySlot };
            }

            ((_controller.ControlledView as InGame)).gameUI.ResponseRewardPick(inventorySlots, body.dia, body.pickedPickEntryId, body.rewardGear);
        }
    }
}

/// <summary>
/// The pick-all variant receives the changed slots and reward gears as arrays already and passes
/// them to ResponseRewardPickAll unchanged on Success.
/// </summary>
public class ExpDungeonClearRewardPickAllHandler : PhotonOperationHandler
{
    InGameController _controller;

    public ExpDungeonClearRewardPickAllHandler(InGameController controller) : base(controller)
    {
        _controller = controller;
    }

    /// <summary>
    /// 헤더로 전달 받은 OperationCode
    /// </summary>
    public override byte Code
    {
        get
        {
            return 0;
        }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("ExpDungeonClearRewardPickAllHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.ExpDungeonClearRewardPickAllResponseBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.ExpDungeonClearRewardPickAllResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

            ((_controller.ControlledView as InGame)).gameUI.ResponseRewardPickAll(body.changedInventorySlots, body.dia, body.rewardGears);
        }

    }
}
