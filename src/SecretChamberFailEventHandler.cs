/*
 * Decodes the secret chamber failure event and hands its body to the SecretChamberController
 * passed at construction.
 */
using LitJson;
using ClientCommon;

public class SecretChamberFailEventHandler : PhotonEventHandler
{
    public SecretChamberFailEventHandler(SecretChamberController controller) : base(controller) { }

    override public byte Code { get { return 0; } }
    override public int? SubCode { get { return base.SubCode; } }

    override public void OnHandleEvent(ExitGames.Client.Photon.EventData eventData)
    {
        // A null controller or one of another type makes the handler skip the event entirely.
        SecretChamberController controller = this.Controller as SecretChamberController;
        if (controller != null)
        {
            byte[] rawBody = (byte[])eventData.Parameters[(byte)ParameterCode.EventBody];
            ClientCommon.ServerEventBody.SEBSecretChamberFailEventBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBSecretChamberFailEventBody>(rawBody);
            controller.ReceiveSecretChamberFailEvent(body);
        }
    }
}
