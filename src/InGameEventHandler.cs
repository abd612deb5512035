/*
 * Photon handlers that connect gold dungeon traffic to GoldDungeonController. The event handlers
 * read the EventBody parameter, deserialize it into the matching server event body and pass it to
 * a controller Receive method. The controller keys them by event sub-code.
 * GoldDungeonMonsterRunAwayHandler handles the response to the run-away command a monster sends
 * when it reaches the portal.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ClientCommon.PacketData;
using UnityEngine;

using ExitGames.Client.Photon;

public class GoldDungeonClearEventHandler : PhotonEventHandler
{
    public GoldDungeonClearEventHandler(GoldDungeonController controller) : base(controller) { }

    /// <summary>
    /// Code is 0 and SubCode defers to the base, so these handlers are told apart by the sub-code
    /// they are registered under in GoldDungeonController.
    /// </summary>
    public override byte Code
    {
        get { return 0; }
    }

    public override int? SubCode
    {
        get
        {
            return base.SubCode;
        }
    }

    public override void OnHandleEvent(EventData eventData)
    {
        // If the base Controller is not a GoldDungeonController, the cast yields null and the
        // event is dropped.
        GoldDungeonController controller = base.Controller as GoldDungeonController;

        if (controller != null)
        {
            SEBGoldDungeonClearEventBody goldDungeonClearEventBody =
                Body.DeserializeRaw<SEBGoldDungeonClearEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            // The main quest is marked complete before the controller handles the clear, and only
            // when the quest's target continent is the gold dungeon.
            if(Config.instance.SelectedPlayCharacter.MainQuest != null && Config.instance.SelectedPlayCharacter.MainQuest.TargetContinentId == (int)WorldPosition.GoldDungeon)
            {
                Config.instance.SelectedPlayCharacter.MainQuest.ObjectiveCompleted = true;
            }

            controller.ReceiveClearDungeonEvent(goldDungeonClearEventBody);
        }
    }
}

public class GoldDungeonExitEventHandler : PhotonEventHandler
{
    public GoldDungeonExitEventHandler(GoldDungeonController controller) : base(controller) { }

    public override byte Code
    {
        get { return 0; }
    }

    public override int? SubCode
    {
        get
        {
            return base.SubCode;
        }
    }

    public override void OnHandleEvent(EventData eventData)
    {
        GoldDungeonController controller = base.Controller as GoldDungeonController;

        if (controller != null)
        {
            SEBGoldDungeonExitEventBody goldDungeonExitEventBody =
                Body.DeserializeRaw<SEBGoldDungeonExitEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            // The body carries the continent id that picks which scene to load.
            controller.ReceiveExitDungeonEvent(goldDungeonExitEventBody);
        }
    }
}

public class GoldDungeonFailEventHandler : PhotonEventHandler
{
    public GoldDungeonFailEventHandler(GoldDungeonController controller) : base(controller) { }

    public override byte Code
    {
        get { return 0; }
    }

    public override int? SubCode
    {
        get
        {
            return base.SubCode;
        }
    }

    public override void OnHandleEvent(EventData eventData)
    {
        GoldDungeonController controller = base.Controller as GoldDungeonController;

        if (controller != null)
        {
            SEBGoldDungeonFailEventBody goldDungeonFailEventBody =
                Body.DeserializeRaw<SEBGoldDungeonFailEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            // The body is handed unchanged to the UI's fail display.
            controller.ReceiveFailDungeonEvent(goldDungeonFailEventBody);
        }
    }
}

public class GoldDungeonMonsterRunAwayHandler : PhotonOperationHandler
{
    private GoldDungeonController _controller;

    public GoldDungeonMonsterRunAwayHandler(GoldDungeonController controller) : base(controller)
    {
        this._controller = controller;
    }

    public override byte Code
    {
        // Registered under ClientCommandName.GoldDungeonMonsterRunAway; the Code value itself is
        // 0.
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("GoldDungeonMonsterRunAwayHandler::OnHandleResponse : " +
            response.ReturnCode + ":" + response.DebugMessage);
        // A return code of 0 is treated as success. Only then is the Body parameter read and the
        // monster removed through the controller.
        if (response.ReturnCode == 0)
        {
            ClientCommon.CommandBody.GoldDungeonMonsterRunAwayResponseBody monsterRunAwayResponseBody =
                Body.DeserializeRaw<ClientCommon.CommandBody.GoldDungeonMonsterRunAwayResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

            _controller.ReceiveGoldDungeonMonsterRunAway(monsterRunAwayResponseBody.monsterInstanceId);
        }
        else
        {
        }
    }
}

public class GoldDungeonWaveStartEventHandler : PhotonEventHandler
{
    public GoldDungeonWaveStartEventHandler(GoldDungeonController controller) : base(controller) { }

    public override byte Code
    {
        get { return 0; }
    }

    public override int? SubCode
    {
        get
        {
            return base.SubCode;
        }
    }

    public override void OnHandleEvent(EventData eventData)
    {
        GoldDungeonController controller = base.Controller as GoldDungeonController;

        if (controller != null)
        {
            SEBGoldDungeonWaveStartEventBody goldDungeonWaveStartEventBody =
                Body.DeserializeRaw<SEBGoldDungeonWaveStartEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);

            ((InGame)controller.ControlledView).gameUI.DungeonStart();

            // The wave UI is started first; then the monster count and wave number are stored for
            // counting add events.
            controller.ReceiveMonstersAddEvent(goldDungeonWaveStartEventBody.monsterCount, goldDungeonWaveStartEventBody.wave);
        }
    }
}

public class SetMonsterGoldDungeonOwnershipHandler : PhotonOperationHandler
{
    public SetMonsterGoldDungeonOwnershipHandler(GoldDungeonController controller) : base(controller) { }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        string message = System.Text.Encoding.UTF8.GetString(
                        (byte[])response.Parameters[(byte)ParameterCode.Body]);

        if (message != null)
        {
            GoldDungeonController controller = base.Controller as GoldDungeonController;

            if (controller != null)
            {
            }
        }
    }
}
