/*
 * Tells the SecretChamberController that all portals have been explored when the matching server
 * event arrives.
 */
using LitJson;
using ClientCommon;

public class SecretChamberAllPortalExploredEventHandler : PhotonEventHandler
{
    public SecretChamberAllPortalExploredEventHandler(SecretChamberController controller) : base(controller) { }

    override public byte Code { get { return 0; } }
    override public int? SubCode { get { return base.SubCode; } }

    override public void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
    {
        SecretChamberController controller = this.Controller as SecretChamberController;
        // If the controller is null or of another type, the event is dropped before its parameters
        // are read.
        if (controller != null)
        {
            byte[] rawBody = (byte[])eventData.Parameters[(byte)ParameterCode.EventBody];
            ClientCommon.ServerEventBody.SEBSecretChamberAllPortalExploredEventBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBSecretChamberAllPortalExploredEventBody>(rawBody);
            controller.ReceiveSecretChamberAllPortalExploredEvent();
        }
    }
}
