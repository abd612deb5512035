/*
 * Photon handlers for story dungeon rewards and results, built like the ExpDungeon ones. The two
 * reward handlers accept any InGameController and pass successful pick replies to its InGame game
 * UI. The exit and fail event handlers deserialize the server event body and pass it to a
 * DungeonController, and do nothing when the controller is of another type. Every handler here
 * reports Code 0.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class StoryDungeonClearRewardPickAllHandler : PhotonOperationHandler
{
    InGameController _controller;

    public StoryDungeonClearRewardPickAllHandler(InGameController controller) : base(controller)
    {
        _controller = controller;
    }

    public override byte Code
    {
        get
        {
            return (byte)0;
        }
    }

    /// <summary>
    /// On Success the changed slots and reward gears arrive as arrays and go to
    /// ResponseRewardPickAll as they are; any other return code is only logged.
    /// </summary>
    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("StoryDungeonClearRewardPickAllHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.StoryDungeonClearRewardPickAllResponseBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.StoryDungeonClearRewardPickAllResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

            ((_controller.ControlledView as InGame)).gameUI.ResponseRewardPickAll(body.changedInventorySlots, body.dia, body.rewardGears);
        }
    }
}

public class StoryDungeonClearRewardPickHandler : PhotonOperationHandler
{
    InGameController _controller;

    public StoryDungeonClearRewardPickHandler(InGameController controller) : base(controller)
    {
        _controller = controller;
    }

    public override byte Code
    {
        get
        {
            return (byte)0;
        }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("StoryDungeonClearRewardPickHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.StoryDungeonClearRewardPickResponseBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.StoryDungeonClearRewardPickResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);

            // The single changed slot is wrapped in a one-element array for ResponseRewardPick, or
            // stays null when the reply reports no changed slot.
            ClientCommon.PacketData.PDInventorySlot[] inventorySlots = null;
            if (body.changedInventorySlot != null)
            {
                inventorySlots = new ClientCommon.PacketData.PDInventorySlot[1] { body.changedInventorySlot };
            }

            ((_controller.ControlledView as InGame)).gameUI.ResponseRewardPick(inventorySlots, body.dia, body.pickedPickEntryId, body.rewardGear);
        }
    }
}

public class StoryDungeonExitEventHandler : PhotonEventHandler
{
    public StoryDungeonExitEventHandler(DungeonController controller) : base(controller) { }
    public override byte Code
    {
        get
        {
            return (byte)0;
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
    /// Deserializes the EventBody parameter as a story dungeon exit body and passes it to the
    /// DungeonController's ReceiveExitDungeonEvent.
    /// </summary>
    public override void OnHandleEvent(EventData eventData) {

        Debug.Log("StoryDungeonExitEventHandler :: " + eventData.Code);
        DungeonController dc = this.Controller as DungeonController;
        if (dc != null) {
            ClientCommon.ServerEventBody.SEBStoryDungeonExitEventBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBStoryDungeonExitEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            dc.ReceiveExitDungeonEvent(body);
        }

    }
}

public class StoryDungeonFailEventHandler : PhotonEventHandler
{
    public StoryDungeonFailEventHandler(DungeonController controller) : base(controller) { }
    public override byte Code
    {
        get
        {
            return (byte)0;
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
    /// Follows the same pattern for failure: the story fail body goes to ReceiveFailDungeonEvent,
    /// and an event that reaches a controller of another type is dropped.
    /// </summary>
    public override void OnHandleEvent(EventData eventData) {

        Debug.Log("StoryDungeonFailEventHandler :: " + eventData.Code);
        DungeonController dc = this.Controller as DungeonController;
        if (dc != null) {
            ClientCommon.ServerEventBody.SEBStoryDungeonFailEventBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBStoryDungeonFailEventBody>((byte[])eventData.Parameters[(byte)ParameterCode.EventBody]);
            dc.ReceiveFailDungeonEvent(body);
        }

    }
}
