/*
 * Passes party dungeon master changes from the server to the PartyDungeonController, which records
 * the new master id.
 */
using LitJson;
using ClientCommon;

public class PartyDungeonMasterChangedEventHandler : PhotonEventHandler
{
    public PartyDungeonMasterChangedEventHandler(PartyDungeonController controller) : base(controller) { }

    override public byte Code { get { return 0; } }
    override public int? SubCode { get { return base.SubCode; } }

    override public void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
    {
        // The event is dropped when the controller is null or not a PartyDungeonController.
        PartyDungeonController controller = this.Controller as PartyDungeonController;
        if (controller != null)
        {
            byte[] rawBody = (byte[])eventData.Parameters[(byte)ParameterCode.EventBody];
            ClientCommon.ServerEventBody.SEBPartyDungeonMasterChangedEventBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBPartyDungeonMasterChangedEventBody>(rawBody);
            // A body that deserializes to null is ignored, so MasterId keeps its previous value.
            if (body != null)
            {
                controller.ReceivePartyDungeonMasterChangedEvent(body);
            }
        }
    }
}
