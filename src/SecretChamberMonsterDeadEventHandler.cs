/*
 * Decodes the event sent when a secret chamber monster dies and passes its body to the
 * SecretChamberController.
 */
using LitJson;
using ClientCommon;

public class SecretChamberMonsterDeadEventHandler : PhotonEventHandler
{
    public SecretChamberMonsterDeadEventHandler(SecretChamberController controller) : base(controller) { }

    override public byte Code { get { return 0; } }
    override public int? SubCode { get { return base.SubCode; } }

    override public void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
    {
        // The event is dropped when the controller is null or not a SecretChamberController, and
        // the body is then never decoded.
        SecretChamberController controller = this.Controller as SecretChamberController;
        if (controller != null)
        {
            byte[] rawBody = (byte[])eventData.Parameters[(byte)ParameterCode.EventBody];
            ClientCommon.ServerEventBody.SEBSecretChamberMonsterDeadEventBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBSecretChamberMonsterDeadEventBody>(rawBody);
            controller.ReceiveSecretChamberMonsterDeadEvent(body);
        }
    }
}
