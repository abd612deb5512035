/*
 * Decodes the event sent when one secret chamber portal has been explored and passes its body to
 * the SecretChamberController.
 */
using LitJson;
using ClientCommon;

public class SecretChamberPortalExploredEventHandler : PhotonEventHandler
{
    public SecretChamberPortalExploredEventHandler(SecretChamberController controller) : base(controller) { }

    override public byte Code { get { return 0; } }
    override public int? SubCode { get { return base.SubCode; } }

    override public void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
    {
        // Nothing is decoded or forwarded unless the stored controller is a
        // SecretChamberController.
        SecretChamberController controller = this.Controller as SecretChamberController;
        if (controller != null)
        {
            byte[] rawBody = (byte[])eventData.Parameters[(byte)ParameterCode.EventBody];
            ClientCommon.ServerEventBody.SEBSecretChamberPortalExploredEventBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBSecretChamberPortalExploredEventBody>(rawBody);
            controller.ReceiveSecretChamberPortalExploredEvent(body);
        }
    }
}
