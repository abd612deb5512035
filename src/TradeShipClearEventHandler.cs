/*
 * Handles the trade ship clear event. It deserializes the body from the EventBody parameter, marks
 * the main quest objective complete when that quest targets the trade ship location, and passes
 * the body to the controller.
 */
using ExitGames.Client.Photon;
using UnityEngine;

public class TradeShipClearEventHandler : PhotonEventHandler
{
    public TradeShipClearEventHandler(TradeShipController controller)
        : base(controller)
    { }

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
        Debug.Log("TradeShipClearEventHandler :: " + eventData.Code);
        TradeShipController controller = Controller as TradeShipController;

        // If the controller is not a TradeShipController, the event is only logged.
        if (controller != null)
        {
            ClientCommon.ServerEventBody.SEBTradeShipClearEventBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBTradeShipClearEventBody>
                ((byte[])eventData.Parameters[(byte)ClientCommon.ParameterCode.EventBody]);

            if (Config.instance.SelectedPlayCharacter.MainQuest != null && Config.instance.SelectedPlayCharacter.MainQuest.TargetContinentId == (int)PlayerLocation.TradeShip)
            {
                Config.instance.SelectedPlayCharacter.MainQuest.ObjectiveCompleted = true;
            }
            controller.ReceiveTradeShipClearEvent(body);
        }
    }
}
